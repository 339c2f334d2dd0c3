/*
 * A data object for one timer whose string properties raise PropertyChanged through
 * RaisePropertyChanged on every assignment, so bound views refresh. TimerCountDown and
 * TimerDefaultValue raise nothing. Equality and hashing treat two timers as the same by name,
 * value and count-down flag.
 */
using System.ComponentModel;

namespace LANVETEC.Model
{
    public class HPCTimer : INotifyPropertyChanged
    {
        public HPCTimer() { }

        /// <summary>
        /// Assignments go through the setters. The name argument sets TimerName, while timername
        /// sets NameTimer.
        /// </summary>
        public HPCTimer(string name, string value, bool count, int defaultvalue, string description, string timername)
        {
            TimerName = name;
            TimerValue = value;
            TimerCountDown = count;
            TimerDefaultValue = defaultvalue;
            TimerDescription = description;
            NameTimer = timername;
        }

        private string _NameTimer;
        private string _timerDescription;
        public string TimerDescription
        {
            get { return _timerDescription; }
            set { _timerDescription = value; RaisePropertyChanged("TimerDescription"); }
        }
        public string NameTimer
        {
            get { return _NameTimer; }
            set { _NameTimer = value; RaisePropertyChanged("NameTimer"); }
        }

        private string timerName;
        public string TimerName
        {
            get { return this.timerName; }
            set { this.timerName = value; this.RaisePropertyChanged("TimerName"); }
        }

        private string timerValue;
        public string TimerValue
        {
            get { return this.timerValue; }
            set { this.timerValue = value; this.RaisePropertyChanged("TimerValue"); }
        }

        /// <summary>
        /// As plain auto-properties these raise no notification, so a bound view won't see later
        /// changes to them.
        /// </summary>
        public bool TimerCountDown { get; set; }
        public int TimerDefaultValue { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public override bool Equals(object obj)
        {
            HPCTimer timer = obj as HPCTimer;
            if (timer == null)
            {
                return false;
            }
            else
            {
                // An unset TimerName or TimerValue equals only another unset one.
                return (Equals(TimerName, timer.TimerName) && Equals(TimerValue, timer.TimerValue) && TimerCountDown.Equals(timer.TimerCountDown));
            }
        }

        /// <summary>
        /// Equal timers share TimerName and TimerValue, so leaving TimerCountDown out still gives
        /// them equal hashes. A timer with both strings null hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ((TimerName?.GetHashCode() ?? 0) + (TimerValue?.GetHashCode() ?? 0));
        }
        protected void RaisePropertyChanged(string name)
        {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
