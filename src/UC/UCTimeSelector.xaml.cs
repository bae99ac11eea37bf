/*
 * A date-time picker whose editable parts live in a set_dev_time instance, used as the data
 * context of the grid gd. The dependency property dateTimeStr links an outside binding to that
 * model. An incoming string is parsed and copied field by field into devTime, and each
 * localTimeStr change that devTime raises is written back into the property. Focusing a text box
 * opens the popup pop with a grid of the numbers that box allows, ten per row. Clicking a cell
 * writes the value into whichever set_dev_time property the box is bound to.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Media3D;
using 边缘网关lite版配置工具.FUNC;

namespace 边缘网关lite版配置工具.UC
{
    /// <summary>
    /// UCTimeSelector.xaml 的交互逻辑
    /// </summary>
    public partial class UCTimeSelector : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a binding to dateTimeStr that sets no Mode still carries
        /// edits back to its source.
        /// </summary>
        public static DependencyProperty dateTimeStrProperty =
       DependencyProperty.Register("dateTimeStr", typeof(string),
     typeof(UCTimeSelector), new FrameworkPropertyMetadata("",
     FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
 new PropertyChangedCallback(OnDateTimeStrPropertyChange)));
        public string dateTimeStr
        {

            // Returns devTime's formatted text, which tracks edits made inside the control. The
            // dependency property follows those edits too, so a two-way binding receives them.
            get { return devTime.localTimeStr; }
            set
            {
                SetValue(dateTimeStrProperty, value);
                // DateTime.Parse reads the text with the current culture and throws
                // FormatException on text it cannot read.
                var dt=DateTime.Parse(value);
                // Year, then month, then day is the order that keeps the day, because the year and
                // month setters clamp it to the month. Going from 2024-02-10 to 2024-03-31 with day
                // set first would clamp 31 to February's 29.
                devTime.year=dt.Year;
                devTime.month =dt.Month;
                devTime.day =dt.Day;
                devTime.hour=dt.Hour;
                devTime.minute =dt.Minute;
                devTime.second=dt.Second;
                

            }
        }
        /// <summary>
        /// Values that arrive through bindings or SetValue pass to the CLR setter, which fills
        /// devTime. A null value is ignored and devTime keeps its fields.
        /// </summary>
        private static void OnDateTimeStrPropertyChange(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null)
            {
                return;
            }
            UCTimeSelector selector = (UCTimeSelector)sender;
           
            selector.dateTimeStr = args.NewValue.ToString();
        }
        /// <summary>
        /// One instance per control. The grid's bindings and both dateTimeStr accessors share it.
        /// </summary>
        public set_dev_time devTime = new set_dev_time();
        public UCTimeSelector()
        {
            InitializeComponent();
            gd.DataContext = devTime;
            // Only the localTimeStr notification is forwarded. Every field setter raises it, so
            // any edit in the grid reaches dateTimeStr.
            devTime.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "localTimeStr")
                    SetValue(dateTimeStrProperty, devTime.localTimeStr);
            };
        }

        private void calendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Frees the mouse when the calendar's CalendarItem still holds capture after a click,
            // so the calendar does not keep the mouse after a date is picked.
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        private void tbx_GotFocus(object sender, RoutedEventArgs e)
        {
            var tbx = sender as TextBox;
            tbx.SelectAll();
            // Splits the box's allowed range into rows of up to ten. Example: min 0, max 59 gives
            // rows starting at 0, 10 … 50 with 10 values each. Min 1, max 12 gives a row at 1 with
            // 10 values and a row at 11 with 2.
            List<Columns> columnsList = new List<Columns>();
            int left = IntRange.GetMinValue(tbx);
            // Adding 1 makes the maximum inclusive for the loop's less-than test.
            int right = IntRange.GetMaxValue(tbx)+1;
            for (int i = left; i < right; i += 10)
            {
                int inum = (right - i) > 10 ? 10 : right - i;
                columnsList.Add(new Columns(i, inum));
            }
            dgMinSex.ItemsSource = columnsList;
            // PlacementTarget also records which box the chosen value belongs to.
            // dgMinSex_MouseLeftButtonUp reads it back.
            pop.PlacementTarget = tbx;
            pop.IsOpen = true;
        }

        private void dgMinSex_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var cellinfo=dgMinSex.CurrentCell;
            if (cellinfo.Column == null)
                return;
            var column = cellinfo.Item as Columns;
            // Cells are read by reflection: display position n maps to a property named Cn, so
            // display index 3 reads C3. Reordering the columns changes which property is read.
            var property = column.GetType().GetProperty("C" + cellinfo.Column.DisplayIndex.ToString());
            if (property==null)
            {
               
                return;
            }
            var value = property.GetValue(column);
            // A null value leaves the popup open and changes nothing.
            if (value != null)
            {
                var target = pop.PlacementTarget as TextBox;
                
                // The value goes straight to the set_dev_time property named by the box's binding,
                // for example minute, not to the text. That property's setter and notifications
                // then run.
                BindingExpression be = target.GetBindingExpression(TextBox.TextProperty);
                var dlc = be.ResolvedSource as set_dev_time;
    
                dlc.GetType().GetProperty(be.ResolvedSourcePropertyName).SetValue(dlc,value);
                pop.IsOpen = false;
            }
        }

        private void tbx_LostFocus(object sender, RoutedEventArgs e)
        {
            // Moves the calendar's visible month to the selected date.
            if(calendar.SelectedDate!=null)
            calendar.DisplayDate = (DateTime)calendar.SelectedDate;
        }
    }
    /// <summary>
    /// Each setter notifies for itself and for the derived selectDate and localTimeStr. Until year,
    /// month or day is set, selectDate stays DateTime.MinValue. The day is kept within the month.
    /// </summary>
    public class set_dev_time : BasePropertyChange
    {
        /// <summary>
        /// Starting fields. localTimeStr formats them as 2021-06-01 00:00:00.
        /// </summary>
        private int _year = 2021;
        private int _month = 6;
        private int _day = 1;
        private int _hour;
        private int _minute;
        private int _second;
        private DateTime _selectDate;
        public int year
        {
            get { return _year; }
            set
            {
                _year = value;
                // Clamps the day too. With day 31 and month changed to 4, day becomes 30.
                _day = Math.Min(_day, DateTime.DaysInMonth(_year, _month));
                // DateTime.DaysInMonth above throws ArgumentOutOfRangeException for a month
                // outside 1 to 12 or a year outside 1 to 9999, so bad input fails before any
                // notification.
                _selectDate = new DateTime(_year, _month, _day);
                NotifyPropertyChanged("year");
                NotifyPropertyChanged("day");
                NotifyPropertyChanged("selectDate");
                NotifyPropertyChanged("localTimeStr");
            }
        }
       
        public int month
        {
            get { return _month; }
            set
            {
                _month = value;
                _day = Math.Min(_day, DateTime.DaysInMonth(_year, _month));
                _selectDate = new DateTime(_year, _month, _day);
                NotifyPropertyChanged("month");
                NotifyPropertyChanged("day");
                NotifyPropertyChanged("selectDate");
                NotifyPropertyChanged("localTimeStr");
            }
        }
       
        public int day
        {
            get { return _day; }
            set
            {
                // A day past the month's end, such as 31 in February, becomes its last day.
                _day = Math.Min(value, DateTime.DaysInMonth(_year, _month));
                _selectDate = new DateTime(_year, _month, _day);
                NotifyPropertyChanged("day");
                NotifyPropertyChanged("selectDate");
                NotifyPropertyChanged("localTimeStr");
            }
        }
       
        /// <summary>
        /// Unlike the date fields, hour, minute and second are stored without a range check, and
        /// localTimeStr prints them as given.
        /// </summary>
        public int hour
        {
            get { return _hour; }
            set
            {
                _hour = value;
                NotifyPropertyChanged("hour");
                NotifyPropertyChanged("localTimeStr");
            }
        }
        public int minute
        {
            get { return _minute; }
            set
            {
                _minute = value;
                NotifyPropertyChanged("minute");
                NotifyPropertyChanged("localTimeStr");
            }
        }
        public int second
        {
            get { return _second; }
            set
            {
                _second = value;
                NotifyPropertyChanged("second");
                NotifyPropertyChanged("localTimeStr");
            }
        }

        public string localTimeStr
        {
            get
            {
                // The year is not padded, and month through second get two digits. Year 2024,
                // month 3, day 5 at 9:07:00 gives "2024-03-05 09:07:00".
                return year.ToString() + "-" + month.ToString("D2") + "-" + day.ToString("D2") + " " + hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + second.ToString("D2");
            }
            set
            {
                // Convert.ToDateTime parses with the current culture. Each setter below raises its
                // own notifications, so one assignment raises localTimeStr several times.
                DateTime dt = Convert.ToDateTime(value);
                year =dt.Year;
                month = dt.Month;
                day = dt.Day;
                hour = dt.Hour;
                minute = dt.Minute;
                second =dt.Second;
                NotifyPropertyChanged("localTimeStr");
            }
        }

        public DateTime selectDate
        {
            get { return _selectDate; }
            set
            {
                // The year, month and day setters below overwrite _selectDate with a midnight
                // date. Any time part of value is dropped, and the hour, minute and second fields
                // are kept.
                _selectDate = value;
                year = value.Year;
                month = value.Month;
                day = value.Day;
                NotifyPropertyChanged("selectDate");
            }
        }
    }
}
