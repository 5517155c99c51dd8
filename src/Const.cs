using System;

namespace QuickWPFMonthCalendar
{
    /// <summary>
    /// Dates and folders shared by the windows.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// The form in which a date is shown in Create's title and read back by DateTime.Parse.
        /// </summary>
        public const string JapaneseFormatDate = "yyyy/MM/dd";

        public static string GetToDay
        {
            get { return DateTime.Today.ToString(JapaneseFormatDate); }
        }

        /// <summary>
        /// The folder the Add Image dialog opens in.
        /// </summary>
        public static string DefaultPathDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures); }
        }
    }
}
