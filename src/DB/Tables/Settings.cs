namespace QuickWPFMonthCalendar.DB.Tables
{
    /// <summary>
    /// The theme colour, a WPF colour name that also names the theme pictures.
    /// </summary>
    public class Settings
    {
        public string color { get; set; }
    }
}
