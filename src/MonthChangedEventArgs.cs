using System;

namespace QuickWPFMonthCalendar
{
    /// <summary>
    /// The first day of the month MonthView showed before and shows now.
    /// </summary>
    public class MonthChangedEventArgs : EventArgs
    {
        public DateTime OldDisplayStartDate { get; set; }
        public DateTime NewDisplayStartDate { get; set; }
    }
}
