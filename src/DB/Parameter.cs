/*
 * Holds a parameter's name and value as two strings.
 */
namespace QuickWPFMonthCalendar.DB
{
    public class Parameter
    {
        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
    }
}
