/*
 * Holds one sensor's display strings and check and edit flags for data binding; only IsEditing
 * raises PropertyChanged, so bound views see changes to the other properties only when they are
 * read again.
 */
using System;
using System.ComponentModel;

namespace LANVETEC.Model
{
    public class SensorModel : INotifyPropertyChanged
    {
        private bool _isEditing;
        public String SensorImage { get; set; }
        public String Sensor { get; set; }
        public String SensorShort { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEditing {
            get { return _isEditing; }
            // Raises the event on every assignment, even when the value is unchanged.
            set { _isEditing = value; RaisePropertyChanged("IsEditing"); }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            // The null-conditional call skips raising when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
