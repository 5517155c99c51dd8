using System.Collections.Generic;
using QuickWPFMonthCalendar.DB.Tables;

namespace MyDiary
{
    /// <summary>
    /// One diary entry of the shown month with its pictures.
    /// </summary>
    public class Container
    {
        public Diary Diary { get; set; }
        public List<Images> listImages { get; set; }
    }
}
