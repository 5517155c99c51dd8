using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QuickWPFMonthCalendar;
using QuickWPFMonthCalendar.DB.Tables;

namespace MyDiary
{
    /// <summary>
    /// Interaction logic for viewDiary.xaml
    /// </summary>
    public partial class viewDiary : Window
    {
        #region "Constructor"
        /// <summary>
        /// Shows one entry read-only: its date, its body and its pictures.
        /// </summary>
        public viewDiary(Diary diary, List<Images> listImages)
        {
            InitializeComponent();
            tbDate.Text = DateTime.Parse(diary.DateFormat).ToString(Const.JapaneseFormatDate);
            txbBody.Text = diary.Body;
            // Stored paths are relative to the executable's folder, as Index.returnImage reads them.
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (Images item in listImages)
            {
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                img.Width = 140;
                img.Height = 140;
                img.Stretch = Stretch.Uniform;
                img.Source = new BitmapImage(new Uri(dir + "\\" + item.Path, UriKind.RelativeOrAbsolute));
                lstImage.Items.Add(img);
            }
        }
        #endregion
    }
}
