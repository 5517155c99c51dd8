using System;

namespace QuickWPFMonthCalendar
{
    /// <summary>
    /// One item shown in a MonthView day box on the day of StartTime.
    /// </summary>
    public class Appointment
    {
        public string Subject { get; set; }
        public int AppointmentID { get; set; }
        public DateTime StartTime { get; set; }
    }
}
