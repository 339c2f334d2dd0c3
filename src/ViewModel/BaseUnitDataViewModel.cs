/*
 * Holds the shared view-model state for two checkable lists, folders and files, and drives their
 * search, sorting, select-all, inline rename and the opacity and hit-testing of their edit and
 * delete buttons. Each list has a full collection (Folders, Files) and a displayed one
 * (FilteredFolders, FilteredFiles). Search rebuilds the displayed list from the full one, while
 * sorting and select-all rebuild it from itself. The check commands, select-all and rename share
 * SelectedFolder or SelectedFile: the check commands set it and rename relies on it. Every check
 * and select-all also runs ResetEdit to leave edit mode. Many operations take a category string,
 * where only "folder" and "file" have an effect, and the ConnectionHandler status decides which
 * edit buttons are shown and which folders FilterLiveAndDemoFolders keeps.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Base view model for list screens. Button state is stored as opacity, and the value 0.3 also
    /// serves as the signal to turn hit-testing off for the matching button.
    /// </summary>
    public class BaseUnitDataViewModel : BaseViewModel
    {
        #region Private Fields
        /// <summary>
        /// Sort direction flags shared by the folder and file lists. True means the last sort by
        /// that key was ascending, and each sort method clears the other two flags.
        /// </summary>
        private bool _isSerialSort;
        private bool _isDateSort;
        private bool _isNameSort;
        private bool _selectAllChecked;
        /// <summary>
        /// Delete and edit opacities start at OPACITY (0.3), except the file edit opacity, which
        /// starts at 0.5. Field initializers bypass the setters, so every IsHitVisible* property
        /// starts false until its opacity setter runs.
        /// </summary>
        private double _folderDeleteOpacity = OPACITY;
        private double _fileDeleteOpacity = OPACITY;
        private double _fileviewEditOpacity = 0.5;
        private double _floderviewEditOpacity = OPACITY;
        private Visibility _enablebutton = Visibility.Hidden;
        private ObservableCollection<BRIVONORFolder> _filteredFolders;
        /// <summary>
        /// Raised to UIConstants.MaxOpacity by the check commands only when exactly one item is
        /// checked.
        /// </summary>
        private double _viewConfigurationFolderOpacity = UIConstants.MinOpacity;
        private double _viewConfigurationFileOpacity = UIConstants.MinOpacity;
        private bool _selectAllFileChecked;
        private ObservableCollection<BRIVONORFile> _filteredFiles;
        private string _folderSearchText;
        private string _fileSearchText;
        /// <summary>
        /// Read once from the connection status when the object is built, so edit buttons start
        /// hidden in demo mode. ResetEdit and ResetOpacity read the status again later.
        /// </summary>
        private bool _showFileEditButton = ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
        private bool _showEditButton = ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
        private bool _selectAllEnabledFile;
        private bool _selectAllEnabledFolder;
        #endregion Private Fields

        #region Constructor

        public BaseUnitDataViewModel()
        {
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Public auto-properties with private setters that serve as backing stores for the
        /// like-named properties below. Their own setters raise no change notification, so bindings
        /// should use the non-underscore versions.
        /// </summary>
        public BRIVONORFolder _selectedListviewItem { get; private set; }
        public double _viewStoredDataSnapHotOpacity { get; private set; }
        public bool _isHitVisibleFolderViewEdit { get; private set; }
        public bool _isHitVisibleFolderDeleteOpacity { get; private set; }
        public bool _isHitVisibleFileViewEdit { get; private set; }
        public bool _isHitVisibleFileDeleteOpacity { get; private set; }

        public bool IsNameSort
        {
            get { return _isNameSort; }
            set
            {
                _isNameSort = value;
                RaisePropertyChanged("IsNameSort");
            }
        }

        public bool IsDateSort
        {
            get { return _isDateSort; }
            set
            {
                _isDateSort = value;
                RaisePropertyChanged("IsDateSort");
            }
        }

        public bool IsSerialSort
        {
            get { return _isSerialSort; }
            set
            {
                _isSerialSort = value;
                RaisePropertyChanged("IsSerialSort");
            }
        }

        /// <summary>
        /// True when the displayed file list has at least one item; the FilteredFiles setter keeps
        /// it up to date.
        /// </summary>
        public bool SelectAllEnabledFile
        {
            get
            {
                return _selectAllEnabledFile;
            }
            set
            {
                _selectAllEnabledFile = value;
                RaisePropertyChanged("SelectAllEnabledFile");
            }
        }

        public double ViewConfigurationFolderOpacity
        {
            get
            {
                return _viewConfigurationFolderOpacity;
            }
            set
            {
                _viewConfigurationFolderOpacity = value;
                RaisePropertyChanged("ViewConfigurationFolderOpacity");
            }
        }

        public double ViewConfigurationFileOpacity
        {
            get
            {
                return _viewConfigurationFileOpacity;
            }
            set
            {
                _viewConfigurationFileOpacity = value;
                RaisePropertyChanged("ViewConfigurationFileOpacity");
            }
        }

        public bool SelectAllEnabledFolder
        {
            get { return _selectAllEnabledFolder; }
            set
            {
                _selectAllEnabledFolder = value;
                RaisePropertyChanged("SelectAllEnabledFolder");
            }
        }

        /// <summary>
        /// Computed from the connection status on each read and never announced through a change
        /// notification, so a binding only sees a new value when it reads again.
        /// </summary>
        public bool ShowFileEditButtonDemoMode
        {
            get { return ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE; }
        }

        public bool ShowFileEditButton
        {
            get { return _showFileEditButton; }
            set
            {
                _showFileEditButton = value;
                RaisePropertyChanged("ShowFileEditButton");
            }
        }

        public bool ShowEditButton
        {
            get { return _showEditButton; }
            set
            {
                _showEditButton = value;
                RaisePropertyChanged("ShowEditButton");
            }
        }

        public bool IsHitVisibleFolderDeleteOpacity
        {
            get { return _isHitVisibleFolderDeleteOpacity; }
            set
            {
                _isHitVisibleFolderDeleteOpacity = value;
                RaisePropertyChanged("IsHitVisibleFolderDeleteOpacity");
            }
        }

        public double FolderDeleteOpacity
        {
            get { return _folderDeleteOpacity; }
            set
            {
                _folderDeleteOpacity = value;
                RaisePropertyChanged("FolderDeleteOpacity");
                // Hit-testing is off only while the opacity is exactly 0.3, so the button shows
                // dimmed and cannot be clicked. Any other value, such as 1 or 0.5, makes it
                // clickable again.
                IsHitVisibleFolderDeleteOpacity = FolderDeleteOpacity == 0.3 ? false : true;
                RaisePropertyChanged("IsHitVisibleFolderDeleteOpacity");
            }
        }

        public bool IsHitVisibleFileDeleteOpacity
        {
            get { return _isHitVisibleFileDeleteOpacity; }
            set
            {
                _isHitVisibleFileDeleteOpacity = value;
                RaisePropertyChanged("IsHitVisibleFileDeleteOpacity");
            }
        }

        public double FileDeleteOpacity
        {
            get { return _fileDeleteOpacity; }
            set
            {
                _fileDeleteOpacity = value;
                RaisePropertyChanged("FileDeleteOpacity");
                // Same 0.3 rule for the file delete button.
                IsHitVisibleFileDeleteOpacity = FileDeleteOpacity == 0.3 ? false : true;
                RaisePropertyChanged("IsHitVisibleFileDeleteOpacity");
            }
        }

        public bool IsHitVisibleFolderViewEdit
        {
            get { return _isHitVisibleFolderViewEdit; }
            set
            {
                _isHitVisibleFolderViewEdit = value;
                RaisePropertyChanged("IsHitVisibleFolderViewEdit");
            }
        }

        public double FolderViewEditOpacity
        {
            get { return _floderviewEditOpacity; }
            set
            {
                _floderviewEditOpacity = value;
                RaisePropertyChanged("FolderViewEditOpacity");
                // Same 0.3 rule for the folder edit button; ResetOpacity sets 0.3 and the check
                // command raises it to 1 for a single checked folder.
                IsHitVisibleFolderViewEdit = FolderViewEditOpacity == 0.3 ? false : true;
                RaisePropertyChanged("IsHitVisibleFolderViewEdit");
            }
        }

        public bool IsHitVisibleFileViewEdit
        {
            get { return _isHitVisibleFileViewEdit; }
            set
            {
                _isHitVisibleFileViewEdit = value;
                RaisePropertyChanged("IsHitVisibleFileViewEdit");
            }
        }

        public double FileViewEditOpacity
        {
            get { return _fileviewEditOpacity; }
            set
            {
                _fileviewEditOpacity = value;
                RaisePropertyChanged("FileViewEditOpacity");
                // Same 0.3 rule for the file edit button. The initial 0.5 never passes through
                // this setter, so the button only becomes hit-test visible once something assigns
                // this property.
                IsHitVisibleFileViewEdit = FileViewEditOpacity == 0.3 ? false : true;
                RaisePropertyChanged("FileViewEditOpacity");
            }
        }

        /// <summary>
        /// State of the folder select-all box. The folder check command sets it to whether every
        /// displayed folder is checked, and select-all copies it onto each folder.
        /// </summary>
        public bool SelectAllChecked
        {
            get
            {
                return _selectAllChecked;
            }
            set
            {
                _selectAllChecked = value;
                RaisePropertyChanged("SelectAllChecked");
            }
        }

        /// <summary>
        /// Visibility bound to controls that RenameCommandExecute shows when inline rename starts
        /// and ResetEdit hides again.
        /// </summary>
        public Visibility Enablebutton
        {
            get { return _enablebutton; }
            set { _enablebutton = value; RaisePropertyChanged("Enablebutton"); }
        }

        public BRIVONORFolder SelectedListviewItem
        {
            get { return _selectedListviewItem; }
            set
            {
                _selectedListviewItem = value;
                RaisePropertyChanged("SelectedListviewItem");
            }
        }

        /// <summary>
        /// Full, unfiltered folder list. Search filters from here, so FilteredFolders can be
        /// narrowed and restored without losing items. Assigning it raises no notification.
        /// </summary>
        public ObservableCollection<BRIVONORFolder> Folders
        {
            get; set;
        }

        public ObservableCollection<BRIVONORFolder> FilteredFolders
        {
            get { return _filteredFolders; }
            set
            {
                _filteredFolders = value;

                RaisePropertyChanged("FilteredFolders");

                if (FilteredFolders != null)
                {
                    // A null or empty displayed list disables select-all. For example, a search
                    // that matches nothing gives Count 0 and SelectAllEnabledFolder false.
                    SelectAllEnabledFolder = (FilteredFolders.Count > 0) ? (true) : (false);
                }
                else
                {
                    SelectAllEnabledFolder = false;
                }

                RaisePropertyChanged("SelectAllEnabledFolder");

            }
        }

        /// <summary>
        /// The single folder a rename applies to. The check command sets it and clears it to null
        /// when more than one folder is checked, and select-all sets it when the list holds exactly
        /// one folder.
        /// </summary>
        public BRIVONORFolder SelectedFolder
        {
            get; set;
        }

        /// <summary>
        /// File counterpart of SelectAllChecked, set by the file check command and copied onto each
        /// file by select-all.
        /// </summary>
        public bool SelectAllFileChecked
        {
            get
            {
                return _selectAllFileChecked;
            }
            set
            {
                _selectAllFileChecked = value;
                RaisePropertyChanged("SelectAllFileChecked");
            }
        }

        /// <summary>
        /// Full file list that FileSearchText filters from; assigning it raises no notification.
        /// </summary>
        public ObservableCollection<BRIVONORFile> Files
        {
            get; set;
        }

        public ObservableCollection<BRIVONORFile> FilteredFiles
        {
            get { return _filteredFiles; }
            set
            {
                _filteredFiles = value;
                RaisePropertyChanged("FilteredFiles");

                if (FilteredFiles != null)
                {
                    SelectAllEnabledFile = (FilteredFiles.Count > 0) ? (true) : (false);
                }
                else
                {
                    SelectAllEnabledFile = false;
                }
            }
        }

        /// <summary>
        /// Passes null as the property name. Under the INotifyPropertyChanged convention, a null
        /// name refreshes every binding on the object rather than a single one.
        /// </summary>
        public double ViewStoredDataSnapHotOpacity
        {
            get { return _viewStoredDataSnapHotOpacity; }
            set
            {
                _viewStoredDataSnapHotOpacity = value;
                RaisePropertyChanged(null);
            }
        }

        public BRIVONORFile SelectedFile
        {
            get; set;
        }

        /// <summary>
        /// Rebuilds FilteredFolders from the full Folders list rather than the current filtered
        /// one, so a query can both narrow and widen. Matching is a case-insensitive substring test
        /// on FolderName, so "pump" matches "Heat Pump 2". Nothing happens while FilteredFolders is
        /// still null. An empty query on a non-empty displayed list assigns the Folders instance
        /// itself, so both properties then point to the same collection.
        /// </summary>
        public string FolderSearchText
        {
            get { return _folderSearchText; }
            set
            {
                _folderSearchText = value;
                RaisePropertyChanged("FolderSearchText");
                //Filtered folders not to be null
                if (FilteredFolders != null)
                {
                    // checking whether search text is null or empty and folders exits
                    if (string.IsNullOrEmpty(_folderSearchText) && FilteredFolders.Count > 0)
                    {
                        // set the list to filtered folders
                        FilteredFolders = Folders;
                    }
                    else // Searching text is not empty or null
                    {
                        // Folder list filter with toLower and Contains extended function
                        FilteredFolders = new ObservableCollection<BRIVONORFolder>(Folders.Where(i => i.FolderName.ToLower().Contains(FolderSearchText.ToLower())));
                    }
                }

            }
        }

        /// <summary>
        /// Same scheme as FolderSearchText but matched on FileName. Here an empty query restores
        /// Files whatever the displayed count is.
        /// </summary>
        public string FileSearchText
        {
            get { return _fileSearchText; }
            set
            {
                _fileSearchText = value;
                RaisePropertyChanged("FileSearchText");
                if (FilteredFiles != null)
                {
                    if (string.IsNullOrEmpty(_fileSearchText))
                    {
                        FilteredFiles = Files;
                    }
                    else
                    {
                        FilteredFiles = new ObservableCollection<BRIVONORFile>(Files.Where(i=>i.FileName.ToLower().Contains(_fileSearchText.ToLower())));
                    }
                }
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand. A click first leaves any inline rename and dims the
        /// edit button to 0.3, then sets controls from the number of checked folders. Exactly one
        /// checked folder becomes SelectedFolder and enables edit; more than one clears
        /// SelectedFolder; any checked folder enables delete. Example: checking A gives edit 1 and
        /// delete 1. Then checking B gives edit 0.3, SelectedFolder null and delete 1. Unchecking A
        /// leaves B as SelectedFolder.
        /// </summary>
        public ICommand FolderCheckCommand
        {
            get
            {
                return new Helpers.RelayCommand(obj =>
                {
                    var item = (BRIVONORFolder)obj;
                    ResetEdit("folder");
                    ResetOpacity("folder");
                    // The clicked item is SelectedFolder by default. When exactly one folder is
                    // checked, the branch below replaces it with that folder, which is a different
                    // one if this click just unchecked the item.
                    SelectedFolder = item;
                    if (FilteredFolders.Where(c => c.IsChecked).Count() == 1)
                    {
                        SelectedFolder = FilteredFolders.Where(c => c.IsChecked).FirstOrDefault();
                        FolderViewEditOpacity = 1;
                        // ViewConfigurationFolderOpacity is set only here, so it keeps its last
                        // value when the checked count later drops to zero or rises above one.
                        ViewConfigurationFolderOpacity = (SelectedFolder.IsChecked && FilteredFolders != null && FilteredFolders.Count > 0) ? (UIConstants.MaxOpacity) : (UIConstants.MinOpacity);
                    }
                    // With several folders checked, the edit button stays at the 0.3 set by
                    // ResetOpacity, so rename stays disabled.
                    if (FilteredFolders.Where(c => c.IsChecked).Count() > 1)
                    {
                        // If checked is more than 1; selected folder must be null
                        SelectedFolder = null;
                    }

                    // All returns true on an empty list, so SelectAllChecked becomes true in that
                    // case as well.
                    if (FilteredFolders.All(c => c.IsChecked))
                    {
                        SelectAllChecked = true;
                    }
                    else
                    {
                        SelectAllChecked = false;
                    }

                    // Delete only needs at least one checked folder, unlike edit, which needs
                    // exactly one.
                    if (FilteredFolders.Any(g => g.IsChecked))
                    {
                        FolderDeleteOpacity = 1;
                    }
                    else
                    {
                        FolderDeleteOpacity = OPACITY;
                    }
                });
            }
        }

        /// <summary>
        /// Dims the category's edit button to 0.3, which also turns off its hit-testing through the
        /// setter. The check commands call this before deciding whether a single checked item
        /// enables the button again. For folders it also restores ShowEditButton from the current
        /// connection status. Unknown categories change nothing.
        /// </summary>
        public void ResetOpacity(string category)
        {
            switch (category)
            {
                case "folder":
                    FolderViewEditOpacity = 0.3;
                    ShowEditButton = ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
                    break;
                case "file":
                    FileViewEditOpacity = 0.3;
                    break;
            }
        }

        /// <summary>
        /// The command parameter is the category string, "folder" or "file". A parameter of any
        /// other type fails the cast.
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                return new Helpers.RelayCommand(obj =>
                {
                    RenameCommandExecute(((string)obj));
                });
            }
        }

        /// <summary>
        /// File counterpart of FolderCheckCommand. It drives SelectedFile, FileViewEditOpacity,
        /// SelectAllFileChecked and FileDeleteOpacity with the same count rules and in the same
        /// order.
        /// </summary>
        public ICommand FileCheckCommand
        {
            get
            {
                return new Helpers.RelayCommand(obj =>
                {
                    var item = (BRIVONORFile)obj;
                    ResetEdit("file");
                    ResetOpacity("file");
                    SelectedFile = item;
                    if (FilteredFiles.Where(c => c.IsChecked).Count() == 1)
                    {
                        SelectedFile = FilteredFiles.Where(c => c.IsChecked).FirstOrDefault();
                        FileViewEditOpacity = 1;
                        ViewConfigurationFileOpacity = (SelectedFile.IsChecked && FilteredFiles != null && FilteredFiles.Count > 0) ? (UIConstants.MaxOpacity) : (UIConstants.MinOpacity);
                    }
                    if (FilteredFiles.Where(c => c.IsChecked).Count() > 1)
                    {
                        // If checked is more than 1; selected file must be null
                        SelectedFile = null;
                    }

                    if (FilteredFiles.All(c => c.IsChecked))
                    {
                        SelectAllFileChecked = true;
                    }
                    else
                    {
                        SelectAllFileChecked = false;
                    }
                    if (FilteredFiles.Any(g => g.IsChecked))
                    {
                        FileDeleteOpacity = 1;
                    }
                    else
                    {
                        FileDeleteOpacity = OPACITY;
                    }
                });
            }
        }

        /// <summary>
        /// The parameter is only the category. The checked state itself comes from SelectAllChecked
        /// or SelectAllFileChecked, which the command reads rather than toggles.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                return new Helpers.RelayCommand(obj =>
                {
                    var item = (string)obj;
                    SelectAllCommandExecute(item);
                });
            }
        }

        public ICommand PopupCommand
        {
            get
            {
                return new Helpers.RelayCommand(obj =>
                {

                });
            }
        }

        /// <summary>
        /// Computed from the connection status on every read and false in demo mode; raises no
        /// change notification.
        /// </summary>
        public bool ShowEditDeleteButton
        {
            get { return ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE; }
        }

        /// <summary>
        /// The dimmed opacity shared by all buttons. The opacity setters compare against the
        /// literal 0.3, so hit-testing follows this field only while it stays 0.3.
        /// </summary>
        public static double OPACITY = 0.3;

        #endregion Public Properties

        #region Commands

        /* Rename Commnad Execute to account edit single item in the list */
        private void RenameCommandExecute(string category)
        {
            // Starts inline rename only when exactly one item in the category is checked. It then
            // swaps the name label for an editor, fills the editor with the current name, shows
            // the Enablebutton controls and hides the edit button. It relies on SelectedFolder or
            // SelectedFile already pointing at that item, which the check commands and a one-item
            // select-all arrange.
            switch (category)
            {
                case "folder":
                    if (FilteredFolders == null) return;

                    if (FilteredFolders.Where(c => c.IsChecked).Count() == 1)
                    {
                        SelectedFolder.FolderNameLabel = System.Windows.Visibility.Collapsed;
                        SelectedFolder.FolderNameTextBlock = System.Windows.Visibility.Visible;

                        SelectedFolder.EditFolderName = SelectedFolder.FolderName;
                        Enablebutton = System.Windows.Visibility.Visible;
                        ShowEditButton = false;
                    }

                    break;

                case "file":
                    if (FilteredFiles == null) return;

                    if (FilteredFiles.Where(c => c.IsChecked).Count() == 1)
                    {
                        SelectedFile.FileNameLabel = System.Windows.Visibility.Collapsed;
                        SelectedFile.FileNameTextBlock = System.Windows.Visibility.Visible;
                        SelectedFile.EditFileName = SelectedFile.FileName;
                        ShowFileEditButton = false;
                        Enablebutton = System.Windows.Visibility.Visible;
                    }
                    break;
            }
        }

        /* SelectAll Commnad Execute to account edit single item in the list */
        private void SelectAllCommandExecute(string category)
        {
            // Copies the select-all state onto every displayed item, then sets button opacities
            // from the item count. Checked with one item enables delete and edit. Checked with
            // several enables delete but dims edit, since rename needs a single item. Unchecked
            // dims delete, and also dims edit when there is one item. With zero items, no opacity
            // changes.
            switch (category)
            {
                case "folder":
                    if (FilteredFolders == null) return;

                    foreach (var folder in FilteredFolders)
                    {
                        folder.IsChecked = SelectAllChecked;

                    }
                    if (FilteredFolders != null && FilteredFolders.Count() == 1)
                    {
                        SelectedFolder = FilteredFolders.FirstOrDefault();
                    }

                    // Wrapping the same items in a new collection goes through the FilteredFolders
                    // setter, so the view gets a change notification and the select-all enabled
                    // flag is recomputed.
                    FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders);

                    if (SelectAllChecked)
                    {
                        if (FilteredFolders.Count() == 1)
                        {
                            FolderDeleteOpacity = 1;
                            FolderViewEditOpacity = 1;

                        }
                        else if (FilteredFolders.Count() > 1)
                        {
                            FolderDeleteOpacity = 1;
                            FolderViewEditOpacity = OPACITY;
                        }
                    }
                    else
                    {
                        if (FilteredFolders.Count() == 1)
                        {
                            FolderDeleteOpacity = OPACITY;
                            FolderViewEditOpacity = OPACITY;

                        }
                        else if (FilteredFolders.Count() > 1)
                        {
                            // With several folders unchecked, the edit opacity is left as it was.
                            FolderDeleteOpacity = OPACITY;
                        }
                    }

                    break;

                case "file":
                    if (FilteredFiles == null) return;

                    // ToList forces the lazy Select to run, and the assignment inside the
                    // projection is what sets IsChecked on each file. The resulting list is
                    // discarded.
                    FilteredFiles.Select(x => x.IsChecked = SelectAllFileChecked).ToList();

                    if (FilteredFiles != null && FilteredFiles.Count() == 1)
                    {
                        SelectedFile = FilteredFiles.FirstOrDefault();
                    }

                    // Goes through the FilteredFiles setter for the same notification and
                    // select-all enabled recompute as the folder case.
                    FilteredFiles = new ObservableCollection<BRIVONORFile>(FilteredFiles);

                    if (SelectAllFileChecked)
                    {
                        if (FilteredFiles.Count() == 1)
                        {
                            FileDeleteOpacity = 1;
                            FileViewEditOpacity = 1;
                        }
                        else if (FilteredFiles.Count() > 1)
                        {
                            FileDeleteOpacity = 1;
                            FileViewEditOpacity = OPACITY;
                        }
                    }
                    else
                    {
                        if (FilteredFiles.Count() == 1)
                        {
                            FileDeleteOpacity = OPACITY;
                            FileViewEditOpacity = OPACITY;
                        }
                        else if (FilteredFiles.Count() > 1)
                        {
                            FileDeleteOpacity = OPACITY;
                        }
                    }
                    break;
            }
            // Runs after the opacities above, so its select-all rule can set delete back to 1. The
            // early returns for a null list exit before this line, so no reset happens in that
            // case.
            ResetEdit(category);
        }

        /*main reset edit method to reset edit fields */
        public void ResetEdit(string category)
        {
            // Leaves inline rename for the category: it shows the name label again, hides the
            // editor, discards the edited text and shows the edit button again outside demo mode.
            // A null selection skips the item steps, but the select-all and Enablebutton steps
            // below still run.
            switch (category)
            {
                case "folder":
                    if (SelectedFolder == null) break;

                    SelectedFolder.FolderNameLabel = System.Windows.Visibility.Visible;
                    SelectedFolder.FolderNameTextBlock = System.Windows.Visibility.Collapsed;
                    SelectedFolder.EditFolderName = null;
                    ShowEditButton = ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
                    break;

                case "file":
                    if (SelectedFile != null)
                    {
                        SelectedFile.FileNameLabel = System.Windows.Visibility.Visible;
                        SelectedFile.FileNameTextBlock = System.Windows.Visibility.Collapsed;
                        SelectedFile.EditFileName = null;
                        ShowFileEditButton = ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
                    }
                    break;
            }
            // This ignores the category. While a select-all box is checked, its own list's delete
            // button is enabled.
            if (SelectAllChecked)
            {
                FolderDeleteOpacity = 1;
            }
            if (SelectAllFileChecked)
            {
                FileDeleteOpacity = 1;
            }
            // Hides the rename controls whatever category was passed, including an unknown one.
            Enablebutton = System.Windows.Visibility.Hidden;
        }

        #endregion Commands

        #region Public Methods

        /// <summary>
        /// Toggles name order for the category and rebuilds the displayed list: the first call
        /// sorts ascending and the next descending. The flags are shared between categories and the
        /// other two are cleared. So a name sort on folders followed by a name sort on files sorts
        /// the files descending, while a date sort in between makes the next name sort ascending
        /// again. The flag flips even when the list is null.
        /// </summary>
        public void NameSorting(string category)
        {
            IsNameSort = !IsNameSort;
            IsSerialSort = false;
            IsDateSort = false;

            switch (category)
            {
                case "folder":
                    if (FilteredFolders == null) return;
                    if (IsNameSort)
                    {
                        FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderBy(o => o.FolderName));
                    }
                    else
                    {
                        FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderByDescending(od => od.FolderName));
                    }
                    break;

                case "file":
                    if (FilteredFiles == null) return;
                    if (IsNameSort)
                    {
                        FilteredFiles = new ObservableCollection<BRIVONORFile>(FilteredFiles.OrderBy(o => o.FileName));
                    }
                    else
                    {
                        FilteredFiles = new ObservableCollection<BRIVONORFile>(FilteredFiles.OrderByDescending(od => od.FileName));
                    }
                    break;
            }
        }

        /// <summary>
        /// Same toggle scheme as NameSorting, ordered by DateModifiedWithSeconds. It clears
        /// IsNameSort, so a later name sort starts ascending.
        /// </summary>
        public void DateSorting(string category)
        {
            IsNameSort = false;
            IsSerialSort = false;
            IsDateSort = !IsDateSort;

            switch (category)
            {
                case "folder":
                    if (FilteredFolders == null) return;
                    if (IsDateSort)
                    {
                        FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderBy(o => o.DateModifiedWithSeconds));
                    }
                    else
                    {
                        FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderByDescending(od => od.DateModifiedWithSeconds));
                    }
                    break;

                case "file":
                    if (FilteredFiles == null) return;
                    if (IsDateSort)
                    {
                        FilteredFiles = new ObservableCollection<BRIVONORFile>(FilteredFiles.OrderBy(o => o.DateModifiedWithSeconds));
                    }
                    else
                    {
                        FilteredFiles = new ObservableCollection<BRIVONORFile>(FilteredFiles.OrderByDescending(od => od.DateModifiedWithSeconds));
                    }
                    break;
            }
        }

        /// <summary>
        /// Ignores its category argument and always sorts the folder list by SerialNumber, using
        /// the same toggle as the other sorts.
        /// </summary>
        public void SerialSorting(string category)
        {
            IsNameSort = false;
            IsDateSort = false;
            IsSerialSort = !IsSerialSort;

            if (FilteredFolders == null) return;
            if (IsSerialSort)
            {
                FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderBy(o => o.SerialNumber));
            }
            else
            {
                FilteredFolders = new ObservableCollection<BRIVONORFolder>(FilteredFolders.OrderByDescending(od => od.SerialNumber));
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Filters folders by whether the name contains the demo controller text, compared
        /// case-insensitively. While CONNECTED or DISCONNECTED it drops those folders; in any other
        /// status, such as DEMOMODE, it keeps only them. Folders with a null name are dropped in
        /// both cases. For example, in demo mode a list with "Demo Heat Pump Controller 1" and
        /// "Site A" returns only the first.
        /// </summary>
        public List<BRIVONORFolder> FilterLiveAndDemoFolders(List<BRIVONORFolder> folderList)
        {
            List<BRIVONORFolder> finalFolderList = new List<BRIVONORFolder>();


            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED || ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DISCONNECTED)
            {
                finalFolderList = folderList.Where(f => f.FolderName != null && !f.FolderName.ToLower().Contains("Demo Heat Pump Controller".ToLower())).ToList();
            }
            else
            {
                finalFolderList = folderList.Where(f => f.FolderName != null && f.FolderName.ToLower().Contains("Demo Heat Pump Controller".ToLower())).ToList();
            }

            return finalFolderList;
        }
    }
}
