namespace QuickWPFMonthCalendar.DB
{
    /// <summary>
    /// One failure recorded by Execute: the exception's message and the method that met it.
    /// </summary>
    public class Error
    {
        public string Messege { get; set; }
        public string Proccess { get; set; }
    }
}
