/*
 * Draws one month as rows of seven day boxes and lists each appointment under the box for its day
 * of the month. Setting MonthAppointments rebuilds the grid from _DisplayStartDate, while setting
 * DisplayStartDate only updates the month and year fields, so a caller changes the date first and
 * then assigns the appointments. The previous and next arrows shift the date by one month and
 * raise _DisplayMonthChanged; the grid is rebuilt only when a handler assigns MonthAppointments
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace QuickWPFMonthCalendar.UserControls
{
    /// <summary>
    /// Interaction logic for MonthView.xaml
    /// </summary>
    public partial class MonthView : UserControl
    {
        /// <summary>
        /// Culture from the current UI language. The days in each month are counted in the
        /// Gregorian calendar, as DateTime's year and month are, whatever this culture's calendar.
        /// </summary>
        CultureInfo _cultureInfo;
        /// <summary>
        /// Expected to be the first day of the shown month, since its DayOfWeek gives the blank
        /// columns before day 1.
        /// </summary>
        public DateTime _DisplayStartDate;
        public int _DisplayMonth, _DisplayYear;
        /// <summary>
        /// Day being filled, read by IsOnDay, because a Predicate takes no extra argument.
        /// </summary>
        int iday;
        /// <summary>
        /// List Month
        /// </summary>
        List<Appointment> _monthAppointments;

        #region property
        public DateTime DisplayStartDate
        {
            get
            {
                return this._DisplayStartDate;
            }
            set
            {
                this._DisplayStartDate = value;

                _DisplayMonth = _DisplayStartDate.Month;
                _DisplayYear = _DisplayStartDate.Year;
            }
        }

        public List<Appointment> MonthAppointments
        {
            get
            {
                return _monthAppointments;
            }
            set
            {
                _monthAppointments = value;
                BuildCalendarUI();
            }
        }
        #endregion


        public MonthView()
        {
            _cultureInfo = new CultureInfo(CultureInfo.CurrentUICulture.LCID);

            DateTime now = DateTime.Now;
            // Goes back to day 1 of the current month, keeping the time of day.
            _DisplayStartDate = now.AddDays(-1 * (DateTime.Now.Day - 1));
            iday = 0;
            _monthAppointments = new List<Appointment>();
            
            InitializeComponent();
        }

        private void BuildCalendarUI()
        {
            _DisplayMonth = _DisplayStartDate.Month;
            _DisplayYear = _DisplayStartDate.Year;

            int DaysInMonth = DateTime.DaysInMonth(_DisplayStartDate.Year, _DisplayStartDate.Month);
            // Sunday gives 0 and Saturday 6, the number of empty cells before day 1.
            int OffsetDays = (int)_DisplayStartDate.DayOfWeek;

            int row = 0;
            WeekOfDaysControls weekOfDays = new WeekOfDaysControls();

            MonthViewGrid.Children.Clear();
            AddRowsToMonthGrid(DaysInMonth, OffsetDays);
            MonthYearLabel.Content = _DisplayMonth.ToString() + " " + _DisplayYear;

            for (int i = 1; i <= DaysInMonth; i++)
            {
                // Starts a new week row on each day that falls on a Sunday. Example: with
                // OffsetDays 3, day 5 gives (5+3-1)%7 = 0, so days 1 to 4 stay in row 0.
                if (i != 1 && ((i + OffsetDays - 1) % 7) == 0)
                {
                    Grid.SetRow(weekOfDays, row);
                    MonthViewGrid.Children.Add(weekOfDays);
                    weekOfDays = new WeekOfDaysControls();
                    row++;
                }

                //一日を表示する。
                DayBoxControl dayBox = new DayBoxControl();
                dayBox.DayNumberLabel.Content = i.ToString();
                dayBox.Tag = i;
                /// Today表示
                if (new DateTime(_DisplayYear, _DisplayMonth, i) == DateTime.Today)
                {
                    dayBox.DayLabelRowBorder.Background = (Brush)dayBox.TryFindResource("OrangeGradientBrush");
                    dayBox.DayAppointmentsStack.Background = Brushes.Wheat;
                }

                // In the designer about a quarter of the days get a sample appointment, so the
                // layout can be seen without data.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    Random rand = new Random();
                    if (rand.NextDouble() < .25)
                    {
                        DayBoxAppointmentControl dayBoxAppointment = new DayBoxAppointmentControl();
                        dayBoxAppointment.DisplayText.Text = "Apt on " + i.ToString() + "th";
                        dayBox.DayAppointmentsStack.Children.Add(dayBoxAppointment);
                    }
                }
                else
                {
                    if (_monthAppointments != null)
                    {
                        iday = i;
                        // IsOnDay reads iday, set just above, and compares only the day of the
                        // month, so appointments are not checked for month or year here.
                        List<Appointment> listAppointments = _monthAppointments.FindAll(IsOnDay);
                        foreach (Appointment item in listAppointments)
                        {
                            DayBoxAppointmentControl dayBoxAppointment = new DayBoxAppointmentControl();
                            dayBoxAppointment.DisplayText.Text = item.Subject;
                            dayBoxAppointment.Tag = item.AppointmentID;
                            dayBox.DayAppointmentsStack.Children.Add(dayBoxAppointment);
                        }
                    }
                }
                // Columns run from 1 to 7. Example: with OffsetDays 3, day 1 goes to column 4 and
                // day 5, in row 1, goes to column 5 - 7 + 3 = 1.
                Grid.SetColumn(dayBox, i - (row * 7) + OffsetDays);
                weekOfDays.WeekRowGrid.Children.Add(dayBox);

            }
            Grid.SetRow(weekOfDays, row);
            MonthViewGrid.Children.Add(weekOfDays);
        }

        bool IsOnDay(Appointment apt)
        {
            if (apt.StartTime.Day == iday)
                return true;
            else
                return false;
        }
        private void AddRowsToMonthGrid(int DaysInMonth, int OffSetDays)
        {
            MonthViewGrid.RowDefinitions.Clear();

            // 一日のサイズの計算する。
            GridLength gLength = new GridLength(60, GridUnitType.Star);

            //今月の最終日
            var Date = _DisplayStartDate.AddDays(DaysInMonth - 1);

            // Empty cells after the last day, so the total fills whole weeks; a month ending on
            // Saturday gives 0.
            int extraDays = 7 - ((int)Date.DayOfWeek + 1);

            // Example: 31 days starting on Wednesday give offset 3, and the last day is a Friday,
            // so extra is 1 and (31+3+1)/7 = 5 rows.
            for (int i = 1; i <= (DaysInMonth + OffSetDays + extraDays) / 7; i++)
            {
                RowDefinition gridRow = new RowDefinition();
                gridRow.Height = gLength;
                MonthViewGrid.RowDefinitions.Add(gridRow);
            }
        }

        public delegate void DisplayMonthChanged(object sender, MonthChangedEventArgs e);

        public event DisplayMonthChanged _DisplayMonthChanged;

        private void UpdateMonth(int MonthsToAdd)
        {
            MonthChangedEventArgs e = new MonthChangedEventArgs();
            e.OldDisplayStartDate = this._DisplayStartDate;
            // Goes through the property so the month and year fields follow the new date before
            // the event is raised.
            DisplayStartDate = this._DisplayStartDate.AddMonths(MonthsToAdd);
            e.NewDisplayStartDate = this._DisplayStartDate;
            if (_DisplayMonthChanged != null)
            {
                this._DisplayMonthChanged(this, e);
            }
        }
        private void MonthGoNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateMonth(1);
        }
        private void MonthGoPrev_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateMonth(-1);
        }
    }
}
