using System.Windows.Controls;

namespace QuickWPFMonthCalendar.UserControls
{
    /// <summary>
    /// Interaction logic for WeekOfDaysControls.xaml
    /// </summary>
    public partial class WeekOfDaysControls : UserControl
    {
        /// <summary>
        /// One week row: Auto column 0, then seven star columns for Sunday to Saturday.
        /// </summary>
        public WeekOfDaysControls()
        {
            InitializeComponent();
        }
    }
}
