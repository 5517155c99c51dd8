namespace QuickWPFMonthCalendar.DB.Tables
{
    /// <summary>
    /// One diary row. DateFormat holds the day as DateTime.ToString() wrote it.
    /// </summary>
    public class Diary
    {
        public string Id { get; set; }
        public string Body { get; set; }
        public string DateFormat { get; set; }
    }
}
