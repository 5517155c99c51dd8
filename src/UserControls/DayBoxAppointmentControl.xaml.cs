using System.Windows.Controls;

namespace QuickWPFMonthCalendar.UserControls
{
    /// <summary>
    /// Interaction logic for DayBoxAppointmentControl.xaml
    /// </summary>
    public partial class DayBoxAppointmentControl : UserControl
    {
        /// <summary>
        /// One appointment line in a day box.
        /// </summary>
        public DayBoxAppointmentControl()
        {
            InitializeComponent();
        }
    }
}
