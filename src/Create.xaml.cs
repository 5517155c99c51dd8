/*
 * Shows a diary editor window for one date: it loads that date's body text and image thumbnails
 * from the database, and saves or deletes them. The date comes from the constructor or the
 * calendar popup and is kept as text in btnTitle, which every handler parses back to a DateTime.
 * IsExist reloads the window for that date and sets isEdit, which then picks update or insert in
 * btnSave_Click and decides whether btnDelete_Click removes rows. On save, each listed image is
 * copied by CopyImage into an Images\yyyy-MM-dd folder beside the executable, and that relative
 * path is stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QuickWPFMonthCalendar.DB;
using QuickWPFMonthCalendar.DB.Tables;
using Microsoft.Win32;
namespace QuickWPFMonthCalendar
{
    /// <summary>
    /// Interaction logic for Create.xaml
    /// </summary>
    public partial class Create : Window
    {
        /// <summary>
        /// Set by IsExist when the shown date has a diary row, and by a save that inserts one. It
        /// chooses update or insert on save and whether delete removes database rows.
        /// </summary>
        bool isEdit = false;
        /// <summary>
        /// Holds the color setting read by GetSettings; the constructor uses the same value as a
        /// brush color and as the name of the background image.
        /// </summary>
        QuickWPFMonthCalendar.DB.Tables.Settings Settings = new QuickWPFMonthCalendar.DB.Tables.Settings();

        #region "Constructor"
        /// <summary>
        /// An empty srt opens the window on Const.GetToDay; any other value must be text that
        /// DateTime.Parse accepts, because IsExist parses it at once.
        /// </summary>
        public Create(string srt = "")
        {
            InitializeComponent();
            if (string.IsNullOrEmpty(srt))
                btnTitle.Text = Const.GetToDay;
            else
                btnTitle.Text = srt;
            // Runs after the title is set because it parses btnTitle.Text to pick the diary row.
            IsExist();
            // Must run before the next line, which reads Settings.color to pick the resource
            // image.
            GetSettings();
            bg.Source = returnImageBib(string.Format("/MyDiary;component/Images/{0}.jpg", Settings.color));
        }
        #endregion

        #region "Function"
        /// <summary>
        /// Loads the body and image thumbnails for the shown date in place of the previous date's.
        /// With no matching row, the list stays empty, the body is kept unless it was the previous
        /// date's entry, and Delete is hidden.
        /// </summary>
        private void IsExist()
        {
            if (isEdit)
                txbBody.Text = string.Empty;
            isEdit = false;
            lstImage.Items.Clear();
            Execute exec = new Execute();
            // The title is parsed back to a date, so its text must stay in a format the current
            // culture's DateTime.Parse accepts.
            DateTime dateBackup = DateTime.Parse(btnTitle.Text);
            DataSet diarys = exec.Select_tblBody(dateBackup);
            foreach (DataTable dt in diarys.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    txbBody.Text = dr["Body"].ToString();
                    DataSet myDataSetImage = exec.Select_tblImages(int.Parse(dr["Id"].ToString()));
                    foreach (DataTable dtImg in myDataSetImage.Tables)// Image table
                    {
                        foreach (DataRow drImg in dtImg.Rows)// Image Row
                        {
                            // Stored paths are relative to the executable's folder, as CopyImage
                            // writes them, for example Images\yyyy-MM-dd\name0.jpg.
                            string imgFullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + drImg["Path"].ToString();
                            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                            img.Width = 90;
                            img.Height = 90;
                            returnImage(ref img, imgFullPath);                      
                            lstImage.Items.Add(img);
                        }
                    }
                    // Set inside the row loop, so any matching row, even one without images, marks
                    // the date as existing.
                    isEdit = true;
                }
            }
            if (!isEdit)
                btnDelete.Visibility = Visibility.Hidden;
            else
                btnDelete.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Loads a bitmap from a relative or absolute URI without an OnLoad cache; the constructor
        /// passes it a pack URI into the assembly's Images resources.
        /// </summary>
        protected BitmapImage returnImageBib(string path)
        {
            BitmapImage b = new BitmapImage();
            b.BeginInit();
            Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
            b.UriSource = uri;
            b.EndInit();
            return b;
        }
        #endregion

        #region "Method"
        private void lstImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Picked files are only shown here; nothing is copied until save, where
            // returnImagePath copies each one.
            OpenFileDialog Of = new OpenFileDialog();
            Of.Filter = "(*.jpg)|*.jpg|(*.png)|*.png|(*.bmp)|*.bmp";
            Of.Multiselect = true;
            Of.InitialDirectory = Const.DefaultPathDirectory;
            Of.Title = "Log File";
            Nullable<bool> result = Of.ShowDialog();
            if (result == true)
            {
                string[] files = Of.FileNames;
                foreach (string item in files)
                {
                    System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                    img.Width = 90;
                    img.Height = 90;
                    returnImage(ref img, item);
                    lstImage.Items.Add(img);
                }
            }
        }
        /// <summary>
        /// Every thumbnail in lstImage is made here, so each Source is a BitmapImage whose
        /// UriSource is a file path, which returnImagePath depends on.
        /// </summary>
        protected void returnImage(ref System.Windows.Controls.Image img, string path)
        {
            BitmapImage b = new BitmapImage();
            b.BeginInit();
            Uri uri = new Uri(string.Format(path), UriKind.RelativeOrAbsolute);
            b.UriSource = uri;
            // Read at once, so the file stays free to be deleted with its date folder.
            b.CacheOption = BitmapCacheOption.OnLoad;
            b.EndInit();
            img.Source = b;
            img.Stretch = Stretch.Uniform; // Aspect ratio
        }
        /// <summary>
        /// Returns the database path for a thumbnail by passing the file behind its bitmap to
        /// CopyImage, which copies the file only if it is not already in this date's folder.
        /// </summary>
        protected string returnImagePath(System.Windows.Controls.Image img)
        {
            System.Windows.Media.Imaging.BitmapImage image = (System.Windows.Media.Imaging.BitmapImage)img.Source;
            return CopyImage(image.UriSource.LocalPath);
        }

        #endregion

        #region "Event"
        private void btnTitle_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = true;
        }

        private void clrDate_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            popup1.IsOpen = false;
            // The picked date is written back to the title in Const.JapaneseFormatDate, so it has
            // to be a format DateTime.Parse can read again.
            btnTitle.Text = clrDate.SelectedDate.Value.ToString(Const.JapaneseFormatDate);
            IsExist();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Execute exec = new Execute();
            DateTime dateBackup = DateTime.Parse(btnTitle.Text);
            List<Diary> listDiary = new List<Diary>();
            Diary diary = new Diary();
            diary.Body = txbBody.Text;
            // Stored with the default DateTime.ToString format of the current culture.
            diary.DateFormat = dateBackup.ToString();

            listDiary.Add(diary);
            if (isEdit)
                exec.Update_tblBody(listDiary);
            else
                exec.Insert_tblBody(listDiary);
            // On any error each message is shown and the save stops before images are handled.
            if (exec._error.Count > 0)
            {
                showMessage(exec._error);
                return;
            }
            // The row exists now, so another save in this window updates it.
            isEdit = true;
            #region "Image"
            // The diary row is read back after the insert or update to get its Id, which each
            // image row refers to.
            DataSet diarys = exec.Select_tblBody(dateBackup);
            if (exec._error.Count > 0)
            {
                showMessage(exec._error);
                return;
            }
            foreach (DataTable dt in diarys.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Every thumbnail in the list, including those loaded by IsExist, is passed to
                    // Insert_tblImages with this row's Id.
                    List<Images> listImg = new List<Images>();
                    foreach (System.Windows.Controls.Image img in lstImage.Items)
                    {
                        Images image = new Images();
                        image.Id_diary = dr["Id"].ToString();
                        image.Path = returnImagePath(img);
                        listImg.Add(image);
                    }
                    exec.Insert_tblImages(listImg);
                    if (exec._error.Count > 0)
                    {
                        showMessage(exec._error);
                        return;
                    }
                    #endregion
                }
            }
            MessageBox.Show("Saved");
        }

        /// <summary>
        /// Shows one message box per error, with the process name as the caption.
        /// </summary>
        void showMessage(List<Error> error)
        {
            foreach (var item in error)
                MessageBox.Show(item.Messege, item.Proccess);
        }
        /// <summary>
        /// Copy image Directory.
        /// </summary>
        string CopyImage(string copyPath)
        {
            // Forward slashes become backslashes so the EndsWith test below matches paths built
            // with backslashes.
            string path = copyPath.Replace("/", "\\");
            string fullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DateTime dateBackup = DateTime.Parse(btnTitle.Text);
            // This creates Images\yyyy-MM-dd in the executable's folder.
            if (!Directory.Exists(fullPath + "\\Images\\" + dateBackup.ToString("yyyy-MM-dd")))
                Directory.CreateDirectory(fullPath + "\\Images\\" + dateBackup.ToString("yyyy-MM-dd"));
            string pathImg = string.Empty;
            // Example: for C:\Pics\cat.jpg this is Images\yyyy-MM-dd\cat.jpg; a file already
            // stored there ends with this text and is returned without a copy.
            pathImg = "Images\\" + dateBackup.ToString("yyyy-MM-dd") + "\\" + Path.GetFileNameWithoutExtension(path) + Path.GetExtension(path);
            // Check path.
            if (path.EndsWith(pathImg))
                return pathImg;
            // Copy file.
            for (int i = 0; i < 50; i++)
            {
                // Tries cat0.jpg, cat1.jpg and so on up to cat49.jpg and stops at the first name
                // not yet in the folder, so the unsuffixed name is never used as a copy target.
                pathImg = "Images\\" + dateBackup.ToString("yyyy-MM-dd") + "\\" + Path.GetFileNameWithoutExtension(path) + i.ToString() + Path.GetExtension(path);
                if (!File.Exists(fullPath + "\\" + pathImg))
                {
                    break;
                }

            }
            // Copies into the executable's folder and returns the relative path that gets stored
            // in the database.
            File.Copy(path, fullPath + "\\" + pathImg);
            return pathImg;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.No == MessageBox.Show("wont delete this diary day?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning))
                return;
            DateTime dateBackup = DateTime.Parse(btnTitle.Text);
            Execute exec = new Execute();
            // Rows are removed only when the date has an entry; the image folder below is removed
            // either way.
            if (isEdit)
            {
                DataSet diarys = exec.Select_tblBody(dateBackup);
                foreach (DataTable dt in diarys.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The diary row goes first; if it fails, the image rows and the folder are
                        // left and the window stays open.
                        exec.Delete_tblDiary(dr["Id"].ToString());
                        if (exec._error.Count > 0)
                        {
                            showMessage(exec._error);
                            return;
                        }
                        exec.Delete_tblImage(dr["Id"].ToString());
                        if (exec._error.Count > 0)
                        {
                            showMessage(exec._error);
                            return;
                        }
                    }
                }
            }
            // A failed folder delete only shows its message, and the window still closes.
            try
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\" + dateBackup.ToString("yyyy-MM-dd");
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
            }
            this.Close();
        }
        /// <summary>
        /// Removes only the thumbnail from the list; no file or database row is touched until the
        /// next save.
        /// </summary>
        private void lstImage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (lstImage.SelectedIndex >= 0)
                    lstImage.Items.RemoveAt(lstImage.SelectedIndex);
            }
        }
        #endregion


        #region "GetColor"
        /// <summary>
        /// Takes the value of the row whose Id is COLOR in any letter case; with several such rows
        /// the last one wins. The value must be a string ColorConverter accepts, such as a color
        /// name or #RRGGBB.
        /// </summary>
        void GetSettings()
        {
            Execute exec = new Execute();
            DataSet diarys = exec.Select_tblSettings();
            foreach (DataTable dt in diarys.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["Id"].ToString().ToUpper().Equals("COLOR"))
                        Settings.color = dr["value"].ToString();
                }
            }
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Settings.color));
        }
        #endregion
    }
}
