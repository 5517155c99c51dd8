/*
 * Shows one month of diary entries in a window with a 35-cell calendar grid. The month and year
 * combo boxes choose the month. inicia numbers the cells, and RefreshCalendar loads that month's
 * entries and their picture lists from the database; a five-second timer then cycles each entry's
 * pictures. All controls of one cell share a numeric suffix (tb_7, tbInfo_7, add_7, edit_7, img_7,
 * bgimg_7), and the code links them by splitting names on the underscore. Every rebuild after the
 * first calls clearList before inicia, because AddTb appends all 35 controls of each kind again.
 */
using MyDiary;
using QuickWPFMonthCalendar.DB;
using QuickWPFMonthCalendar.DB.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuickWPFMonthCalendar
{
    /// <summary>
    /// Interaction logic for Index.xaml
    /// </summary>
    public partial class Index : Window
    {
        /// <summary>
        /// Started in the constructor with a five-second interval. Each tick calls changeImage on
        /// the UI thread, so it works on whatever ListContainer the last refresh built.
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Kept false while the constructor fills the combo boxes and while SelectedCalendar runs,
        /// so cbo_SelectionChanged does nothing during those steps.
        /// </summary>
        private bool isEnable = false;
        /// <summary>
        /// Grid cell that holds day 1: DayOfWeek plus one, so a month starting on Sunday begins in
        /// cell 1 and one starting on Saturday begins in cell 7.
        /// </summary>
        private int firstCell = 1;
        /// <summary>
        /// After AddTb, index N-1 of each control list holds the control with suffix N.
        /// view_MouseDown indexes Listtb this way instead of searching by name.
        /// </summary>
        private List<TextBlock> Listtb = new List<TextBlock>();
        private List<Button> Listedit = new List<Button>();
        private List<Button> Listadd = new List<Button>();
        private List<TextBlock> ListtbInfo = new List<TextBlock>();
        private List<Image> Listimg = new List<Image>();
        private List<Image> Listbgimg = new List<Image>();
        /// <summary>
        /// Only entries of the shown month, rebuilt by each RefreshCalendar; ListContainer pairs
        /// each of them with its picture rows for changeImage and view_MouseDown.
        /// </summary>
        private List<Diary> Listdiary = new List<Diary>();
        private List<Container> ListContainer = new List<Container>();
        private Settings Settings = new Settings();

        /// <summary>
        /// One slot per cell: the index of the picture shown last in that cell, so cell N uses
        /// index N-1. AddTb resets all 35 slots to 0.
        /// </summary>
        private List<int> RotateImage = new List<int>();
        public Index()
        {
            InitializeComponent();
            isEnable = false;
            string yearStart = DateTime.Today.ToString("yyyy");
            DateTime monthstart = DateTime.Parse(yearStart += "/01/01");
            // The twelve names come from formatting January through December of the current year
            // in the current culture. This keeps cboMonth.SelectedIndex + 1 equal to the month
            // number used by inicia, RefreshCalendar and click_Click.
            List<string> monthNames = new List<string>();
            for (int i = 1; i <= 12; i++)
            {
                monthNames.Add(monthstart.ToString("MMMM"));
                monthstart = monthstart.AddMonths(1);
            }
            cboMonth.ItemsSource = monthNames;
            // Adds 100 years, from 50 before this year to 49 after it, as boxed ints, which lets
            // the later (int)cboYear.SelectedItem casts succeed.
            for (int i = -50; i < 50; i++)
            {
                cboYear.Items.Add(DateTime.Today.AddYears(i).Year);
            }
            var mont = DateTime.Today.ToString("MMMM");
            // Chooses the list entry equal to the current month's name, formatted the same way as
            // the list itself.
            cboMonth.SelectedItem = monthNames.FirstOrDefault(w => w == mont);
            cboYear.SelectedItem = DateTime.Today.Year;
            inicia();

            // The timer starts after inicia has built ListContainer, so the first tick already has
            // entries to rotate.
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0,0,5);
            dispatcherTimer.Start();
            isEnable = true;
        }
        /// <summary>
        /// Replaces every list, the picture indexes included, with an empty one. Without this step
        /// AddTb would add a second copy of each control, and inicia's loop would match each cell
        /// twice: the first cell would get "1" and then "2", the next "4", and every cell would
        /// show only even days.
        /// </summary>
        private void clearList() {
            Listtb = new List<TextBlock>();
            Listedit = new List<Button>();
            Listadd = new List<Button>();
            ListtbInfo = new List<TextBlock>();
            Listimg = new List<Image>();
            Listbgimg = new List<Image>();
            Listdiary = new List<Diary>();
            ListContainer = new List<Container>();
            RotateImage = new List<int>();
        }
        /// <summary>
        /// Rebuilds the whole grid for the chosen month. GetSettings runs first because AddTb
        /// paints the backgrounds with Settings.color, and the cell texts must be set before
        /// RefreshCalendar, which finds days by cell text.
        /// </summary>
        private void inicia()
        {
            GetSettings();
            AddTb();
            int year = (int)cboYear.SelectedItem;
            int month = cboMonth.SelectedIndex + 1;
            DateTime start = new DateTime(year, month, 1);
            //Clear
            foreach (var tb in Listtb)
            {
                tb.Text = string.Empty;
            }
            foreach (var edit in Listedit)
            {
                edit.Visibility = Visibility.Hidden;
            }
            foreach (var add in Listadd)
            {
                add.Visibility = Visibility.Hidden;
            }
            //one till end
            firstCell = (int)start.DayOfWeek + 1;
            // The bound is the month length plus the offset, so the loop visits exactly the cells
            // that receive a day. For a 30-day month starting Wednesday, i runs 4..33. day
            // advances only when a cell named tb_{cell} is found.
            for (int day = 1, i = firstCell; i <= start.AddMonths(1).AddDays(-1).Day + firstCell - 1; i++)
            {
                // Past the 35 cells (the 30th or 31st of a month starting on Friday or Saturday),
                // days go to the empty first cells of the grid, in the same weekday column.
                int cell = (i - 1) % 35 + 1;
                // After clearList and AddTb each name appears once in Listtb, so every visited
                // cell gets exactly one day number.
                foreach (var tb in Listtb)
                {
                    if (tb.Name.Equals("tb_" + cell.ToString()))
                    {
                        tb.Text = day.ToString();
                        //Change Background image
                        foreach (var bgimg in Listbgimg) if (bgimg.Name.Equals("bgimg_" + cell.ToString()))
                            {
                                //IF Today
                                DateTime date = DateTime.Now;
                                // The "d" format writes the day without a leading zero, the same
                                // way as day.ToString(). Both sides format with the same pattern,
                                // so the culture's date separator does not affect the match.
                                if (date.ToString("yyyy/MM/d").Equals(start.ToString("yyyy/MM/") + day.ToString()))
                                    bgimg.Source = returnImageBib(string.Format("/MyDiary;component/Images/{0}today.jpg", Settings.color));
                                else bgimg.Source = returnImageBib(string.Format("/MyDiary;component/Images/{0}.jpg", Settings.color));
                            }
                        day++;
                    }
                }
                // Every cell that holds a day first offers the add button. RefreshCalendar later
                // swaps it for the edit button where an entry exists.
                foreach (var add in Listadd)
                {
                    if (add.Name.Equals("add_" + cell.ToString()))
                    {
                        add.Visibility = Visibility.Visible;
                    }
                }
            }
            // Fills the cells with entries and pictures for the month just numbered.
            RefreshCalendar();
        }
        /// <summary>
        /// Refreshes entries and pictures with isEnable off, then turns it back on; the cell
        /// numbering stays as inicia left it.
        /// </summary>
        private void SelectedCalendar()
        {
            isEnable = false;
            RefreshCalendar();
            isEnable = true;
        }
        /// <summary>
        /// Reads every diary row, keeps the rows whose date falls in the shown month, writes their
        /// bodies into the matching cells, then loads each kept entry's pictures into
        /// ListContainer.
        /// </summary>
        private void RefreshCalendar()
        {
            // With no year or month selected, nothing is loaded and the previous lists stay in
            // place.
            if (cboYear.SelectedItem == null) return;
            if (cboMonth.SelectedItem == null) return;
            int year = (int)cboYear.SelectedItem;
            int month = cboMonth.SelectedIndex + 1;
            DateTime start = new DateTime(year, month, 1);
            // inicia and its callers both refresh, so each run starts from empty lists; doubled
            // containers would advance a cell's picture twice per tick.
            Listdiary = new List<Diary>();
            ListContainer = new List<Container>();
            DB.Execute db = new Execute();
            //Get Data
            var ds = db.Select_tblBody();
            foreach (System.Data.DataTable table in ds.Tables)
            {
                foreach (System.Data.DataRow dr in table.Rows)
                {
                    // A row is kept only when its parsed date, formatted as year/month, equals the
                    // shown month. Rows with an empty DateFormat are skipped, and a DateFormat
                    // that does not parse throws.
                    string date = start.ToString("yyyy/MM");
                    string dateFormat = dr["DateFormat"].ToString();
                    if (!string.IsNullOrEmpty(dateFormat))
                    {
                        dateFormat = DateTime.Parse(dr["DateFormat"].ToString()).ToString("yyyy/MM");
                        if (dateFormat.Equals(date))
                        {
                            Diary diary = new Diary
                            {
                                DateFormat = dr["DateFormat"].ToString(),
                                Body = dr["Body"].ToString(),
                                Id = dr["Id"].ToString()
                            };
                            Listdiary.Add(diary);
                            // Cells are found by their text, not their position, so a day that
                            // inicia wrapped into cell 1 or 2 is still found.
                            for (int day = 1; day <= 35; day++) {
                                foreach (var tb in Listtb)
                                {
                                    if (tb.Text.Equals(day.ToString()))
                                    {
                                        DateTime fullDate = DateTime.Parse(diary.DateFormat);
                                        string[] names = tb.Name.Split('_');
                                        if (day.Equals(fullDate.Day))
                                        {
                                            foreach (var tbInfo in ListtbInfo) if(tbInfo.Name.Equals("tbInfo_"+ names[1]))
                                                {
                                                    // When two rows share a date, the later row's body
                                                    // replaces the earlier one in the cell.
                                                    tbInfo.Text = diary.Body;
                                                    foreach (var edit in Listedit) if(edit.Name.Equals("edit_" + names[1]))
                                                        {
                                                            // A cell with an entry shows its edit button and
                                                            // hides the add button that inicia made visible.
                                                            edit.Visibility = Visibility.Visible;
                                                        }
                                                    foreach (var add in Listadd) if(add.Name.Equals("add_"+ names[1]))
                                                        {
                                                            add.Visibility = Visibility.Hidden;
                                                        }
                                                }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            //Get all images from all Diarys
            foreach (var dataRow in Listdiary)
            {
                // The entry Id read as text must parse as an int, or int.Parse throws here.
                ds = db.Select_tblImages(int.Parse(dataRow.Id));
                List<Images> images = new List<Images>();
                foreach (System.Data.DataTable table in ds.Tables)
                {
                    foreach (System.Data.DataRow dr in table.Rows)
                    {
                        Images i = new Images
                        {
                            Path = dr["Path"].ToString(),
                            Id_diary = dr["Id_diary"].ToString(),
                            Id = dr["Id"].ToString()
                        };
                        images.Add(i);
                    }
                }
                // Every kept entry gets a container, with an empty picture list when it has none;
                // changeImage skips containers with empty lists.
                if (images.Count>0) {
                    ListContainer.Add(new Container
                    {
                        Diary = dataRow,
                        listImages = images
                    });
                }
                else
                {
                    ListContainer.Add(new Container
                    {
                        Diary = dataRow,
                        listImages = new List<Images>()
                    });
                }
            }
            // Shows the first pictures right away instead of after the next timer tick.
            changeImage();
        }
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            changeImage();
        }
        /// <summary>
        /// Moves each entry's cell on to its next picture. The cell is found by the same day-text
        /// match RefreshCalendar uses, and the position is kept in RotateImage.
        /// </summary>
        private void changeImage()
        {
            foreach (var container in ListContainer)
            {
                for (int day = 1; day <= 35; day++)
                {
                        if(container.listImages.Count>0)//if文でカウントさせてます
                            {
                                foreach (var tb in Listtb)
                                {
                                    if (tb.Text.Equals(day.ToString()))
                                    {
                                        DateTime fullDate = DateTime.Parse(container.Diary.DateFormat);
                                        string[] names = tb.Name.Split('_');
                                        if (day.Equals(fullDate.Day))
                                        {
                                            foreach (var img in Listimg)
                                                if (img.Name.Equals("img_" + names[1]))
                                                {
                                                    //Image will change
                                                    int next = RotateImage[int.Parse(names[1]) - 1];
                                                    // Moves forward and wraps at the end. With three
                                                    // pictures and a stored 0, successive calls show
                                                    // index 1, 2, 0, 1 and so on; with one picture next
                                                    // stays 0.
                                                    if (next+1<container.listImages.Count)
                                                    {
                                                        next++;
                                                    }
                                                    else
                                                    {
                                                        next = 0;
                                                    }
                                                    // Picture paths from the database are resolved
                                                    // against the program folder by returnImage.
                                                    img.Source = returnImage(container.listImages[next].Path);//NORMAL
                                                    
                                                    RotateImage[int.Parse(names[1]) - 1] = next;
                                                }
                                        }
                                    }
                                }
                            }
                }
            }
        }
        /// <summary>
        /// Builds an absolute file path by joining the folder of the running assembly and the
        /// stored relative path with a backslash.
        /// </summary>
        protected BitmapImage returnImage(string path) {
            string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            BitmapImage imgsource = new BitmapImage();
            imgsource.BeginInit();
            Uri myUri = new Uri(dir+"\\"+path, UriKind.RelativeOrAbsolute);
            imgsource.UriSource = myUri;
            // Read at once, so Create can delete the file with its date folder.
            imgsource.CacheOption = BitmapCacheOption.OnLoad;
            imgsource.EndInit();
            return imgsource;
        }
        /// <summary>
        /// Loads an embedded image through a component resource path such as the background JPGs
        /// named after the theme color. The default cache option is used.
        /// </summary>
        protected BitmapImage returnImageBib(string path)
        {
            BitmapImage imgsource = new BitmapImage();
            imgsource.BeginInit();
            Uri myUri = new Uri(path, UriKind.RelativeOrAbsolute);//参照URLの設定
            imgsource.UriSource = myUri;
            imgsource.EndInit();
            return imgsource;
        }

        /// <summary>
        /// clearList and inicia rebuild the grid, and inicia already calls RefreshCalendar, so the
        /// call after it refreshes the entries a second time.
        /// </summary>
        private void cbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isEnable) {
                clearList();
                inicia();
                RefreshCalendar();
            }
        }
        /// <summary>
        /// Registers the 35 controls of each kind in suffix order and resets the grid: background
        /// images in the theme color, picture indexes at 0, empty texts, and no pictures.
        /// </summary>
        private void AddTb()
        {
            Listtb.Add(tb_1);
            Listtb.Add(tb_2);
            Listtb.Add(tb_3);
            Listtb.Add(tb_4);
            Listtb.Add(tb_5);
            Listtb.Add(tb_6);
            Listtb.Add(tb_7);
            Listtb.Add(tb_8);
            Listtb.Add(tb_9);
            Listtb.Add(tb_10);
            Listtb.Add(tb_11);
            Listtb.Add(tb_12);
            Listtb.Add(tb_13);
            Listtb.Add(tb_14);
            Listtb.Add(tb_15);
            Listtb.Add(tb_16);
            Listtb.Add(tb_17);
            Listtb.Add(tb_18);
            Listtb.Add(tb_19);
            Listtb.Add(tb_20);
            Listtb.Add(tb_21);
            Listtb.Add(tb_22);
            Listtb.Add(tb_23);
            Listtb.Add(tb_24);
            Listtb.Add(tb_25);
            Listtb.Add(tb_26);
            Listtb.Add(tb_27);
            Listtb.Add(tb_28);
            Listtb.Add(tb_29);
            Listtb.Add(tb_30);
            Listtb.Add(tb_31);
            Listtb.Add(tb_32);
            Listtb.Add(tb_33);
            Listtb.Add(tb_34);
            Listtb.Add(tb_35);
            //EDIT
            Listedit.Add(edit_1);
            Listedit.Add(edit_2);
            Listedit.Add(edit_3);
            Listedit.Add(edit_4);
            Listedit.Add(edit_5);
            Listedit.Add(edit_6);
            Listedit.Add(edit_7);
            Listedit.Add(edit_8);
            Listedit.Add(edit_9);
            Listedit.Add(edit_10);
            Listedit.Add(edit_11);
            Listedit.Add(edit_12);
            Listedit.Add(edit_13);
            Listedit.Add(edit_14);
            Listedit.Add(edit_15);
            Listedit.Add(edit_16);
            Listedit.Add(edit_17);
            Listedit.Add(edit_18);
            Listedit.Add(edit_19);
            Listedit.Add(edit_20);
            Listedit.Add(edit_21);
            Listedit.Add(edit_22);
            Listedit.Add(edit_23);
            Listedit.Add(edit_24);
            Listedit.Add(edit_25);
            Listedit.Add(edit_26);
            Listedit.Add(edit_27);
            Listedit.Add(edit_28);
            Listedit.Add(edit_29);
            Listedit.Add(edit_30);
            Listedit.Add(edit_31);
            Listedit.Add(edit_32);
            Listedit.Add(edit_33);
            Listedit.Add(edit_34);
            Listedit.Add(edit_35);
            //add
            Listadd.Add(add_1);
            Listadd.Add(add_2);
            Listadd.Add(add_3);
            Listadd.Add(add_4);
            Listadd.Add(add_5);
            Listadd.Add(add_6);
            Listadd.Add(add_7);
            Listadd.Add(add_8);
            Listadd.Add(add_9);
            Listadd.Add(add_10);
            Listadd.Add(add_11);
            Listadd.Add(add_12);
            Listadd.Add(add_13);
            Listadd.Add(add_14);
            Listadd.Add(add_15);
            Listadd.Add(add_16);
            Listadd.Add(add_17);
            Listadd.Add(add_18);
            Listadd.Add(add_19);
            Listadd.Add(add_20);
            Listadd.Add(add_21);
            Listadd.Add(add_22);
            Listadd.Add(add_23);
            Listadd.Add(add_24);
            Listadd.Add(add_25);
            Listadd.Add(add_26);
            Listadd.Add(add_27);
            Listadd.Add(add_28);
            Listadd.Add(add_29);
            Listadd.Add(add_30);
            Listadd.Add(add_31);
            Listadd.Add(add_32);
            Listadd.Add(add_33);
            Listadd.Add(add_34);
            Listadd.Add(add_35);
            //TextBlock Info
            ListtbInfo.Add(tbInfo_1);
            ListtbInfo.Add(tbInfo_2);
            ListtbInfo.Add(tbInfo_3);
            ListtbInfo.Add(tbInfo_4);
            ListtbInfo.Add(tbInfo_5);
            ListtbInfo.Add(tbInfo_6);
            ListtbInfo.Add(tbInfo_7);
            ListtbInfo.Add(tbInfo_8);
            ListtbInfo.Add(tbInfo_9);
            ListtbInfo.Add(tbInfo_10);
            ListtbInfo.Add(tbInfo_11);
            ListtbInfo.Add(tbInfo_12);
            ListtbInfo.Add(tbInfo_13);
            ListtbInfo.Add(tbInfo_14);
            ListtbInfo.Add(tbInfo_15);
            ListtbInfo.Add(tbInfo_16);
            ListtbInfo.Add(tbInfo_17);
            ListtbInfo.Add(tbInfo_18);
            ListtbInfo.Add(tbInfo_19);
            ListtbInfo.Add(tbInfo_20);
            ListtbInfo.Add(tbInfo_21);
            ListtbInfo.Add(tbInfo_22);
            ListtbInfo.Add(tbInfo_23);
            ListtbInfo.Add(tbInfo_24);
            ListtbInfo.Add(tbInfo_25);
            ListtbInfo.Add(tbInfo_26);
            ListtbInfo.Add(tbInfo_27);
            ListtbInfo.Add(tbInfo_28);
            ListtbInfo.Add(tbInfo_29);
            ListtbInfo.Add(tbInfo_30);
            ListtbInfo.Add(tbInfo_31);
            ListtbInfo.Add(tbInfo_32);
            ListtbInfo.Add(tbInfo_33);
            ListtbInfo.Add(tbInfo_34);
            ListtbInfo.Add(tbInfo_35);
            //Image List
            Listimg.Add(img_1);
            Listimg.Add(img_2);
            Listimg.Add(img_3);
            Listimg.Add(img_4);
            Listimg.Add(img_5);
            Listimg.Add(img_6);
            Listimg.Add(img_7);
            Listimg.Add(img_8);
            Listimg.Add(img_9);
            Listimg.Add(img_10);
            Listimg.Add(img_11);
            Listimg.Add(img_12);
            Listimg.Add(img_13);
            Listimg.Add(img_14);
            Listimg.Add(img_15);
            Listimg.Add(img_16);
            Listimg.Add(img_17);
            Listimg.Add(img_18);
            Listimg.Add(img_19);
            Listimg.Add(img_20);
            Listimg.Add(img_21);
            Listimg.Add(img_22);
            Listimg.Add(img_23);
            Listimg.Add(img_24);
            Listimg.Add(img_25);
            Listimg.Add(img_26);
            Listimg.Add(img_27);
            Listimg.Add(img_28);
            Listimg.Add(img_29);
            Listimg.Add(img_30);
            Listimg.Add(img_31);
            Listimg.Add(img_32);
            Listimg.Add(img_33);
            Listimg.Add(img_34);
            Listimg.Add(img_35);
            //bg img
            Listbgimg.Add(bgimg_1);
            Listbgimg.Add(bgimg_2);
            Listbgimg.Add(bgimg_3);
            Listbgimg.Add(bgimg_4);
            Listbgimg.Add(bgimg_5);
            Listbgimg.Add(bgimg_6);
            Listbgimg.Add(bgimg_7);
            Listbgimg.Add(bgimg_8);
            Listbgimg.Add(bgimg_9);
            Listbgimg.Add(bgimg_10);
            Listbgimg.Add(bgimg_11);
            Listbgimg.Add(bgimg_12);
            Listbgimg.Add(bgimg_13);
            Listbgimg.Add(bgimg_14);
            Listbgimg.Add(bgimg_15);
            Listbgimg.Add(bgimg_16);
            Listbgimg.Add(bgimg_17);
            Listbgimg.Add(bgimg_18);
            Listbgimg.Add(bgimg_19);
            Listbgimg.Add(bgimg_20);
            Listbgimg.Add(bgimg_21);
            Listbgimg.Add(bgimg_22);
            Listbgimg.Add(bgimg_23);
            Listbgimg.Add(bgimg_24);
            Listbgimg.Add(bgimg_25);
            Listbgimg.Add(bgimg_26);
            Listbgimg.Add(bgimg_27);
            Listbgimg.Add(bgimg_28);
            Listbgimg.Add(bgimg_29);
            Listbgimg.Add(bgimg_30);
            Listbgimg.Add(bgimg_31);
            Listbgimg.Add(bgimg_32);
            Listbgimg.Add(bgimg_33);
            Listbgimg.Add(bgimg_34);
            Listbgimg.Add(bgimg_35);
            //原 image
            foreach (var img in Listbgimg)
            {
                // Every background starts as the plain color image; inicia then switches today's
                // cell to the "today" variant.
                img.Source = returnImageBib(string.Format("/MyDiary;component/Images/{0}.jpg", Settings.color));//NORMAL
            }
            // One zero per cell, so RotateImage[N-1] exists for every suffix N from 1 to 35.
            for (int i = 0; i < 35; i++)
                RotateImage.Add(0);
            foreach (var tb in Listtb)
            {
                tb.Text = string.Empty;
            }
            foreach (var tb in ListtbInfo)
            {
                tb.Text = string.Empty;
                // AddTb runs on every rebuild, so removing the handler before adding it keeps each
                // TextBlock with a single view_MouseDown subscription.
                tb.MouseDown -= view_MouseDown;
                tb.MouseDown += view_MouseDown;
            }
            foreach (var img in Listimg)
            {
                img.Source = null;
            }
        }
        //Click CalendarDay
        void view_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only double clicks open an entry.
            if (e.ClickCount == 2)
            {
                TextBlock tbInfo = (TextBlock)sender;
                string[] names = tbInfo.Name.Split('_');
                // The info block's suffix selects the day cell of the same number, using the
                // suffix order AddTb set up.
                var tb = Listtb[int.Parse(names[1])-1];
                Container container = new Container();
                bool isCurrent = false;
                //View Body
                foreach (var containeraux in ListContainer) {
                    // break leaves only the day loop. The outer loop keeps going, so when several
                    // containers share the clicked date the last one in ListContainer is the one
                    // shown.
                    for (int day = 1; day <= 35; day++)
                    {
                        if (tb.Text.Equals(day.ToString()))
                        {
                            DateTime fullDate = DateTime.Parse(containeraux.Diary.DateFormat);
                            if (tb.Text.Equals(fullDate.Day.ToString()))
                            {
                                container = containeraux;
                                isCurrent = true;
                                break;
                            }
                        }
                    }
                }
                // Empty cells and days without an entry never match, so no dialog opens for them.
                if (isCurrent) {
                    viewDiary view = new viewDiary(container.Diary, container.listImages);
                    view.ShowDialog();
                }
            }
        }
        //IMPORTANT
        void click_Click(object sender, RoutedEventArgs e)
        {
            // The button's name prefix says whether it is an add or edit button, and its suffix
            // gives the cell whose text is the day of the month.
            Button but = (Button)sender;
            string[] names = but.Name.Split('_');
            int year = (int)cboYear.SelectedItem;
            int month = cboMonth.SelectedIndex + 1;
            if (names[0].Equals("add") || names[0].Equals("edit"))
            {
                DateTime dt = DateTime.Now;
                foreach (var tb in Listtb) if (tb.Name.Equals("tb_" + names[1]))
                    {
                        // Add and edit buttons become visible only on cells that inicia numbered,
                        // so the cell's text parses as the day. dt stays at the current time only
                        // if no cell has that suffix.
                        dt = new DateTime(year, month, int.Parse(tb.Text));
                        break;
                    }
                // ShowDialog blocks until the Create dialog closes, so the rebuild below reads the
                // data as the dialog left it.
                Create d = new Create(dt.ToString(Const.JapaneseFormatDate));
                d.ShowDialog();
            }
            // Every button routed here rebuilds the grid, whatever its prefix, so new or edited
            // entries and pictures appear.
            clearList();
            inicia();
            SelectedCalendar();
        }
        void click_Setting(object sender, RoutedEventArgs e)
        {
            // Switches between Collapsed and Visible; any other starting state becomes Collapsed.
            gridSetting.Visibility = gridSetting.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }
        void click_SettingColor(object sender, RoutedEventArgs e)
        {
            // The suffix of the button name is a color name. It is parsed by ColorConverter for
            // the window background and also names the background image file.
            Button but = (Button)sender;
            string[] names = but.Name.Split('_');
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(names[1]));
            foreach (var img in Listbgimg)
            {
                img.Source = returnImageBib(string.Format("/MyDiary;component/Images/{0}.jpg", names[1]));
            }
            // Saved to the settings table so that GetSettings, called by the inicia below, reads
            // the same color back.
            Settings.color = names[1];
            Execute execute = new Execute();
            execute.Update_tblSettings(Settings);
            clearList();
            inicia();
            SelectedCalendar();
        }
        /// <summary>
        /// Loads the theme color from the settings table and applies it to the window background. A
        /// row counts when its Id equals "COLOR" ignoring case; if several rows match, the last one
        /// read wins.
        /// </summary>
        private void GetSettings() {
            Execute execute = new Execute();
            //Get Data
            var ds = execute.Select_tblSettings();
            foreach (System.Data.DataTable table in ds.Tables)
            {
                foreach (System.Data.DataRow dr in table.Rows)
                    //COLOR
                    if (dr["Id"].ToString().ToUpper().Equals("COLOR"))
                            Settings.color = dr["value"].ToString();
            }
            // The stored value must be a color string that ColorConverter accepts, as written by
            // click_SettingColor.
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Settings.color));
        }
        void click_Information(object sender, RoutedEventArgs e)
        {
            // Opens the Information window as a modal dialog.
            Information i = new Information();
            i.ShowDialog();
        }
    }
}
