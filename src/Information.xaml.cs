using System.Windows;

namespace MyDiary
{
    /// <summary>
    /// Interaction logic for Information.xaml
    /// </summary>
    public partial class Information : Window
    {
        /// <summary>
        /// Tells what the program is and how it is used.
        /// </summary>
        public Information()
        {
            InitializeComponent();
        }
    }
}
