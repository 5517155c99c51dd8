namespace QuickWPFMonthCalendar.DB.Tables
{
    /// <summary>
    /// One picture row. Path is relative to the executable's folder, e.g. Images\2024-03-05\a0.jpg.
    /// </summary>
    public class Images
    {
        public string Id { get; set; }
        public string Id_diary { get; set; }
        public string Path { get; set; }
    }
}
