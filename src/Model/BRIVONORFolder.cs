using GalaSoft.MvvmLight;
using System;
using System.Windows;

namespace LANVETEC.Model
{
    /// <summary>
    /// A unit's folder of stored files, with the unit's serial number from the device file, and
    /// its row state in the stored-data lists. A row starts with its name shown and its edit box
    /// collapsed.
    /// </summary>
    public class BRIVONORFolder : ObservableObject
    {
        private string folderName;
        private string editFolderName;
        private bool isChecked;
        private bool isEditing;
        private bool labelShown = true;
        private bool textBlockShown;

        public string FolderName { get => folderName; set => Set(ref folderName, value); }
        public string Path { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// The date shown, "MM/dd/yyyy hh:mm tt".
        /// </summary>
        public string DateModified { get; set; }
        public DateTime DateModifiedWithSeconds { get; set; }
        public DateTime Timestamp { get; set; }
        public bool IsChecked { get => isChecked; set => Set(ref isChecked, value); }
        public bool IsEditing { get => isEditing; set => Set(ref isEditing, value); }
        public string EditFolderName { get => editFolderName; set => Set(ref editFolderName, value); }

        public Visibility FolderNameLabel
        {
            get => labelShown ? Visibility.Visible : Visibility.Collapsed;
            set => Set(ref labelShown, value == Visibility.Visible);
        }

        public Visibility FolderNameTextBlock
        {
            get => textBlockShown ? Visibility.Visible : Visibility.Collapsed;
            set => Set(ref textBlockShown, value == Visibility.Visible);
        }
    }
}
