/*
 * Lets the user step a time of day up or down one field at a time and exposes the result as a
 * two-way bindable TimeSpan. Toggle buttons choose which field the two click handlers change. Each
 * handler edits that field's text box with wrap-around, parses the three boxes back into
 * TimerSpan, then calls the ConfigureUnit instance resolved from the service locator. A binding
 * that sets TimerSpan works the other way, writing its hours, minutes and seconds into the boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LANVETEC.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace LANVETEC.View.CustomControls
{
    /// <summary>
    /// Interaction logic for TimePicker.xaml
    /// </summary>
    public partial class TimePicker : UserControl
    {
        #region Properties

        /// <summary>
        /// Registered under the name "TimerSpan", so bindings use that name. The default is
        /// TimeSpan.MinValue, and the callback runs only on a change, so the boxes keep their
        /// markup text until a first real value arrives.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("TimerSpan", typeof(TimeSpan),
                typeof(TimePicker), new FrameworkPropertyMetadata(
                    TimeSpan.MinValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, TimeChnaged));


        /// <summary>
        /// Hours, Minutes and Seconds have the callback OnTimeChanged, whose body is empty, so
        /// setting them changes neither the text boxes nor TimerSpan.
        /// </summary>
        public static readonly DependencyProperty HoursProperty =
            DependencyProperty.Register(
                "Hours", 
                typeof(int),
                typeof(TimePicker),
                new UIPropertyMetadata(0, OnTimeChanged));

        public static readonly DependencyProperty MinutesProperty =
            DependencyProperty.Register(
                "Minutes",
                typeof(int),
                typeof(TimePicker),
                new UIPropertyMetadata(0, OnTimeChanged));

        public static readonly DependencyProperty SecondsProperty =
            DependencyProperty.Register(
                "Seconds",
                typeof(int),
                typeof(TimePicker),
                new UIPropertyMetadata(0, OnTimeChanged));
        #endregion

        #region Construtor
        public TimePicker()
        {
            InitializeComponent();
        }
        #endregion
        


        public TimeSpan TimerSpan
        {
            get { return (TimeSpan)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }
        /// <summary>
        /// A plain auto-property, not a dependency property, so it cannot be a binding target and
        /// raises no change notice.
        /// </summary>
        public string TimeValue
        {
            get;
            set;
        }


        public int Hours
        {
            get
            {
                return (int)GetValue(HoursProperty);
            }
            set
            {
                SetValue(HoursProperty, value);
            }
        }

        public int Minutes
        {
            get
            {
                return (int)GetValue(MinutesProperty);
            }
            set
            {
                SetValue(MinutesProperty, value);
            }
        }

        public int Seconds
        {
            get
            {
                return (int)GetValue(SecondsProperty);
            }
            set
            {
                SetValue(SecondsProperty, value);
            }
        }

        /// <summary>
        /// Writes the components with plain ToString, so seven minutes becomes "7". It also runs
        /// when the click handlers assign a different TimerSpan, leaving these unpadded values in
        /// the boxes.
        /// </summary>
        private static void TimeChnaged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimePicker tm = d as TimePicker;

            tm.HrTxt.Text = tm.TimerSpan.Hours.ToString();
            tm.MinTxt.Text = tm.TimerSpan.Minutes.ToString();
            tm.SecTxt.Text = tm.TimerSpan.Seconds.ToString();
        }

        private static void OnTimeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {            
        }

        /// <summary>
        /// The toggle buttons are tested in the order hours, minutes, seconds, AM/PM, so only the
        /// first checked one is stepped.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is discarded, for example from int.Parse on non-numeric box text. Text
            // already written stays, but TimerSpan and the ConfigureUnit call are skipped.
            try
            {
                if (HrBtn.IsChecked == true)
                {
                    int hour = int.Parse(HrTxt.Text);
                    // Wraps 23 to 0: the value is set to -1 so the increment below lands on 0.
                    // Hours are written without padding.
                    if (hour == 23)
                    {
                        hour = -1;
                    }

                    hour++;
                    HrTxt.Text = hour.ToString();
                   
                }
                else if (MinBtn.IsChecked == true)
                {
                    int minute = int.Parse(MinTxt.Text);
                    if (minute == 59)
                    {
                        minute = -1;
                    }

                    minute++;
                    // Pads single digits to two, so 5 becomes "05". A value of 59 wraps through -1
                    // to 0 and shows "00".
                    if (minute.ToString().Length == 1)
                    {
                        MinTxt.Text = "0" + minute;
                    }
                    else
                    {
                        MinTxt.Text = minute.ToString();
                    }
                }
                else if (SecBtn.IsChecked == true)
                {
                    int second = int.Parse(SecTxt.Text);
                    if (second == 59)
                    {
                        second = -1;
                    }

                    second++;
                    if (second.ToString().Length == 1)
                    {
                        SecTxt.Text = "0" + second;
                    }
                    else
                    {
                        SecTxt.Text = second.ToString();
                    }
                }
                else if (AmPmBtn.IsChecked == true)
                {
                    // Only flips the label. AmPmTxt is not part of the string parsed below, so
                    // this branch leaves the hour unchanged.
                    if (AmPmTxt.Text == "AM")
                    {
                        AmPmTxt.Text = "PM";
                    }
                    else
                    {
                        AmPmTxt.Text = "AM";
                    }
                }

                // Joins the boxes, so "7", "05" and "30" give "7:05:30", and parses the result
                // with the current culture. Only the hour, minute and second are kept.
                DateTime time1 = (Convert.ToDateTime(HrTxt.Text + ":" + MinTxt.Text + ":" + SecTxt.Text));
                TimerSpan = new TimeSpan(time1.Hour, time1.Minute, time1.Second);

                // Called after each successful step, with "Toggle" as its argument.
                ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like Button_Click, but steps the chosen field down instead of up.
        /// </summary>
        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (HrBtn.IsChecked == true)
                {
                    int hour = int.Parse(HrTxt.Text);
                    // Wraps 0 to 23 by setting 24 before the decrement. Minutes and seconds
                    // likewise go from 0 to 59 through 60.
                    if (hour == 0)
                    {
                        hour = 24;
                    }
                    hour--;
                    HrTxt.Text = hour.ToString();
                }
                else if (MinBtn.IsChecked == true)
                {
                    int minute = int.Parse(MinTxt.Text);
                    if (minute == 0)
                    {
                        minute = 60;
                    }
                    minute--;
                    if (minute.ToString().Length == 1)
                    {
                        MinTxt.Text = "0" + minute;
                    }
                    else
                    {
                        MinTxt.Text = minute.ToString();
                    }
                }
                else if (SecBtn.IsChecked == true)
                {
                    int second = int.Parse(SecTxt.Text);
                    if (second == 0)
                    {
                        second = 60;
                    }
                    second--;
                    if (second.ToString().Length == 1)
                    {
                        SecTxt.Text = "0" + second;
                    }
                    else
                    {
                        SecTxt.Text = second.ToString();
                    }
                }
                else if (AmPmBtn.IsChecked == true)
                {
                    if (AmPmTxt.Text == "AM")
                    {
                        AmPmTxt.Text = "PM";
                    }
                    else
                    {
                        AmPmTxt.Text = "AM";
                    }
                }
                // Same rebuild and notify sequence as in the increment handler.
                DateTime time1 = (Convert.ToDateTime(HrTxt.Text + ":" + MinTxt.Text + ":" + SecTxt.Text));
                TimerSpan = new TimeSpan(time1.Hour, time1.Minute, time1.Second);

                ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                
            }
            catch (Exception)
            {
            }
        }
    }
}
