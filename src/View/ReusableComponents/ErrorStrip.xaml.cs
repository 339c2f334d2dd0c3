/*
 * Shows a message in a self-hiding strip through static calls that act on the last constructed
 * instance. Show makes the strip visible and starts a fresh timer whose tick hides it again; a
 * later Show stops and replaces that timer, so the newest message gets the full interval.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.View.ReusableComponents
{
    public partial class ErrorStrip : Grid
    {
        private static ErrorStrip _errorStrip;

        public Timer StripTimer { get; private set; }
        public ErrorStrip()
        {
            InitializeComponent();
            // static singleton reference.
            _errorStrip = this;
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Needs an ErrorStrip to have been constructed first. interval is in milliseconds, so the
        /// default 5000 hides the strip after five seconds.
        /// </summary>
        public static void Show(string description,double interval=5000)
        {
            _errorStrip.Visibility = Visibility.Visible;

            if (_errorStrip.StripTimer != null)
                _errorStrip.StripTimer.Stop();

            // show tracker.
            _errorStrip.StripTimer = new System.Timers.Timer();
            _errorStrip.StripTimer.Interval = interval;
            _errorStrip.StripTimer.Enabled = true;

            _errorStrip.StripTimer.Elapsed += new System.Timers.ElapsedEventHandler(Time_ElapsedStrip);

            _errorStrip.txtStripDescription.Content = description;
        }

        private static void Time_ElapsedStrip(object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a worker thread, so visibility changes go
            // through the dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // A tick of a timer that a newer message has replaced changes nothing.
                    if (source != _errorStrip.StripTimer)
                    {
                        return;
                    }
                    // Stopping the timer here keeps it from firing again.
                    _errorStrip.StripTimer.Stop();
                    _errorStrip.StripTimer = null;
                    _errorStrip.Visibility = Visibility.Hidden;
                }
                catch (Exception)
                {

                }
            });
        }
    }
}
