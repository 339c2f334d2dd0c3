using GalaSoft.MvvmLight;
using System;
using System.Windows;

namespace LANVETEC.Model
{
    /// <summary>
    /// A stored file: its name and folder under LocalApplicationData, its dates, and its row state
    /// in the stored-data lists. A row starts with its name shown and its edit box collapsed.
    /// </summary>
    public class BRIVONORFile : ObservableObject
    {
        private string fileName;
        private string editFileName;
        private bool isChecked;
        private bool isEditing;
        private bool labelShown = true;
        private bool textBlockShown;

        public string FileName { get => fileName; set => Set(ref fileName, value); }
        public string Path { get; set; }
        /// <summary>
        /// The date shown, "MM/dd/yyyy hh:mm tt".
        /// </summary>
        public string DateModified { get; set; }
        public DateTime DateModifiedWithSeconds { get; set; }
        public DateTime Timestamp { get; set; }
        public bool IsChecked { get => isChecked; set => Set(ref isChecked, value); }
        public bool IsEditing { get => isEditing; set => Set(ref isEditing, value); }
        public string EditFileName { get => editFileName; set => Set(ref editFileName, value); }

        public Visibility FileNameLabel
        {
            get => labelShown ? Visibility.Visible : Visibility.Collapsed;
            set => Set(ref labelShown, value == Visibility.Visible);
        }

        public Visibility FileNameTextBlock
        {
            get => textBlockShown ? Visibility.Visible : Visibility.Collapsed;
            set => Set(ref textBlockShown, value == Visibility.Visible);
        }
    }
}
