using System.Windows.Controls;

namespace QuickWPFMonthCalendar.UserControls
{
    /// <summary>
    /// Interaction logic for DayBoxControl.xaml
    /// </summary>
    public partial class DayBoxControl : UserControl
    {
        /// <summary>
        /// One day of MonthView: the day number above, its appointments below.
        /// </summary>
        public DayBoxControl()
        {
            InitializeComponent();
        }
    }
}
