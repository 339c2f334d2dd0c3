/*
 * Backs a WPF data-management view. When constructed it loads the folder list through
 * FileHandlingService. A save command carrying "folder" or "file" renames the selected item, and
 * the class keeps a list of eight sensor check boxes. The select-all command and the per-row
 * check-box command both count checked sensors and set three pairs of state (an opacity, 0.2
 * dimmed or 3 shown, and a Hit flag) for the view, rename and delete actions. SensorList is
 * replaced, not edited, each time select-all runs, so the row handler reads whatever collection
 * that method last built. Folders, FilteredFolders, Files, FilteredFiles, SelectedFolder and
 * SelectedFile come from the base view model, and each rename reloads the matching pair.
 */
using LANVETEC.Helpers;
using LANVETEC.Model;
using LANVETEC.Service.FileOperation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace LANVETEC.ViewModel
{
    public class UnitDataManagement : BaseUnitDataViewModel
    {
        #region #CancelCloseFolderRename

        /// <summary>
        /// Backing stores for CancelClose, SaveClose and CheckBoxSelectAllCommand, which the
        /// constructor assigns.
        /// </summary>
        public RelayCommand _CancelClose { get; private set; }
        public RelayCommand _SaveClose { get; private set; }
        public RelayCommand __checkBoxSelectAllCommand { get; private set; }
        /// <summary>
        /// Read by ListViewCheckBoxCommand, which falls back to a new command while this is null.
        /// </summary>
        public RelayCommand _listViewCheckBoxCommand { get; private set; }

        public bool _isCheckedFile { get; private set; }
        /// <summary>
        /// Visibility of the rename cancel control; it starts Hidden and changes only through
        /// FolderRenameCancel, which also raises the notification.
        /// </summary>
        private Visibility _FolderRenameCancel = Visibility.Hidden;

        private Visibility _FolderRenameSave = Visibility.Hidden;

        /// <summary>
        /// State of the select-all box: CheckedAndUncheck reads it, and ListViewCheckBoxChecked
        /// sets it once all eight sensors are checked.
        /// </summary>
        public bool _isChecked { get; private set; }


        /// <summary>
        /// The Hit fields are public, so writing one directly skips the change notification that
        /// HitEye, HitRename and HitDelete raise.
        /// </summary>
        public bool _HitEye;
        public bool _HitRename;
        public bool _HitDelete;
        /// <summary>
        /// The comparisons in CheckedAndUncheck test this field, while ListViewCheckBoxChecked
        /// tests a local count and copies it here.
        /// </summary>
        private int checkedCount;
        /// <summary>
        /// Starts with all three actions dimmed, and the Hit flags keep their default false to
        /// match. LoadData is async void, so the constructor returns before the folder list
        /// arrives.
        /// </summary>
        public UnitDataManagement()
        {
            OpacityDataManagementEye = 0.2;
            OpacityDataManagementDelete = 0.2;
            OpacityDataManagementRename = 0.2;
            CheckBoxSelectAllCommand = new RelayCommand(CheckedAndUncheck);
            CancelClose = new RelayCommand(CancelCloseFun);
            SaveClose = new RelayCommand(SaveCloseFun);
            LoadData();
        }
        #region -Properties-
        public double _opacityDataManagementEye { get; private set; }

        public double _opacityDataManagementDelete { get; private set; }

        public double _opacityDataManagementRename { get; private set; }
        public ObservableCollection<DirectoryListData> _DirectoryList { get; private set; }
        public ObservableCollection<DirectoryListData> _FileList { get; private set; }
        public ObservableCollection<SensorModel> _sensorList { get; private set; }

        public Visibility FolderRenameCancel
        {
            get
            {
                return _FolderRenameCancel;
            }
            set
            {
                _FolderRenameCancel = value;
                RaisePropertyChanged("FolderRenameCancel");
            }
        }

        public Visibility FolderRenameSave
        {
            get
            {
                return _FolderRenameSave;
            }
            set
            {
                _FolderRenameSave = value;
                RaisePropertyChanged("FolderRenameSave");
            }
        }

        public bool IsCheckedFile
        {
            get
            {
                return _isCheckedFile;
            }
            set
            {
                _isCheckedFile = value;
                RaisePropertyChanged("IsCheckedFile");
            }
        }

        public bool HitEye
        {
            get
            {
                return _HitEye;
            }
            set
            {
                _HitEye = value;
                RaisePropertyChanged("HitEye");
            }
        }

        public bool HitRename
        {
            get
            {
                return _HitRename;
            }
            set
            {
                _HitRename = value;
                RaisePropertyChanged("HitRename");
            }
        }

        public bool HitDelete
        {
            get
            {
                return _HitDelete;
            }
            set
            {
                _HitDelete = value;
                RaisePropertyChanged("HitDelete");
            }
        }

        public double OpacityDataManagementEye
        {
            get
            {
                return _opacityDataManagementEye;
            }
            set
            {
                _opacityDataManagementEye = value;
                // RaisePropertyChanged gets null here instead of a property name; the delete and
                // rename opacity setters do the same.
                RaisePropertyChanged(null);
            }
        }

        public double OpacityDataManagementDelete
        {
            get
            {
                return _opacityDataManagementDelete;
            }
            set
            {
                _opacityDataManagementDelete = value;
                RaisePropertyChanged(null);
            }
        }

        public double OpacityDataManagementRename
        {
            get
            {
                return _opacityDataManagementRename;
            }
            set
            {
                _opacityDataManagementRename = value;
                RaisePropertyChanged(null);
            }
        }

        public ObservableCollection<DirectoryListData> DirectoryList
        {
            get
            {
                return _DirectoryList;
            }

            set
            {
                _DirectoryList = value;
                RaisePropertyChanged("DirectoryList");
            }
        }

        public ObservableCollection<DirectoryListData> FileList
        {
            get
            {
                return _FileList;
            }

            set
            {
                _FileList = value;
                RaisePropertyChanged("FileList");
            }
        }

        public ObservableCollection<SensorModel> SensorList
        {
            get
            {
                return _sensorList;
            }

            set
            {
                _sensorList = value;
                RaisePropertyChanged("SensorList");
            }
        }

        /// <summary>
        /// The command properties are assigned once in the constructor, so their setters raise no
        /// change notification.
        /// </summary>
        public RelayCommand CancelClose
        {
            get
            {
                return _CancelClose;
            }

            set
            {
                _CancelClose = value;
            }
        }

        public RelayCommand SaveClose
        {
            get
            {
                return _SaveClose;
            }

            set
            {
                _SaveClose = value;
            }
        }

        public RelayCommand CheckBoxSelectAllCommand
        {
            get
            {
                return __checkBoxSelectAllCommand;
            }

            set
            {
                __checkBoxSelectAllCommand = value;
            }
        }

        /// <summary>
        /// command to handle delete context menu operations
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                // Each read builds a new RelayCommand. The parameter is cast to string, so the
                // view passes "folder" or "file", and a non-string parameter throws
                // InvalidCastException.
                return new RelayCommand(obj => DeleteCommandExecute((string)obj));
            }
        }
        public RelayCommand ListViewCheckBoxCommand
        {
            get
            {
                // Returns the stored command when set, otherwise a new command bound to
                // ListViewCheckBoxChecked.
                return _listViewCheckBoxCommand ?? new RelayCommand(ListViewCheckBoxChecked);
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public RelayCommand _listViewCheckBoxCommandFile { get; private set; }

        public RelayCommand ListViewCheckBoxCommandFile
        {
            get
            {
                // Same fallback as ListViewCheckBoxCommand, bound here to
                // ListViewCheckBoxCheckedFile.
                return _listViewCheckBoxCommandFile ?? new RelayCommand(ListViewCheckBoxCheckedFile);
            }
        }

        /// <summary>
        /// command to handle rename context menu operations
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // Like DeleteCommand, a new command on every read, with the parameter cast to
                // string for SaveCommandExecute.
                return new RelayCommand(obj => SaveCommandExecute((string)obj));
            }
        }

        /// <summary>
        /// Command to handle Save click on context menu
        /// </summary>
        /// <param name="category">folder or file</param>
        private async void SaveCommandExecute(string category)
        {
            // The switch compares exact, case-sensitive strings; "Folder" or any other value falls
            // to default and does nothing.
            switch (category)
            {
                case "folder":
                    // A missing selection or an empty edited name ends the command without any
                    // message.
                    if (SelectedFolder != null && !string.IsNullOrEmpty(SelectedFolder.EditFolderName))
                    {
                        // The edited name must consist entirely of characters from the pattern's
                        // class. For example, "Unit 01" passes, while "unit.cfg" fails on the dot
                        // and is silently ignored. A match running past 250 ms throws
                        // RegexMatchTimeoutException.
                        if (Regex.IsMatch(SelectedFolder.EditFolderName, @"^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            // An unchanged name skips both the service call and the reload.
                            if (SelectedFolder.FolderName != SelectedFolder.EditFolderName)
                            {
                                //RENAME HERE
                                await FileHandlingService.RenameFolder(SelectedFolder);
                                // The whole folder list is fetched again, and Folders and
                                // FilteredFolders then point at the same new collection, so any
                                // earlier filter is dropped. A null result leaves the previous
                                // lists in place.
                                var getAllFoldersRename = await FileHandlingService.GetAllFolders(null);
                                if (getAllFoldersRename != null)
                                {
                                    Folders = new ObservableCollection<BRIVONORFolder>(getAllFoldersRename);
                                    FilteredFolders = Folders;
                                }
                            }
                        }
                    }
                    break;

                case "file":
                    if (SelectedFile != null && !string.IsNullOrEmpty(SelectedFile.EditFileName))
                    {
                        if (Regex.IsMatch(SelectedFile.EditFileName, @"^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            if (SelectedFile.FileName != SelectedFile.EditFileName)
                            {
                                //RENAME HERE
                                await FileHandlingService.RenameFile(SelectedFile);
                                // Files are reloaded from SelectedFolder rather than from the
                                // renamed file, and again both lists share one collection. A null
                                // result keeps the old ones.
                                var getAllFilesRename = await FileHandlingService.GetConfigurationFiles(SelectedFolder);
                                if (getAllFilesRename != null)
                                {
                                    Files = new ObservableCollection<BRIVONORFile>(getAllFilesRename);
                                    FilteredFiles = Files;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// command to handle delete
        /// </summary>
        /// <param name="category">folder or file</param>
        private void DeleteCommandExecute(string category)
        {
            if (category == "folder")
            {
            }
            else if (category == "file")
            {
            }
        }

        /// <summary>
        /// Runs from the select-all check box. It decides from IsChecked, and the command parameter
        /// is ignored.
        /// </summary>
        private void CheckedAndUncheck(object checkedValue)
        {
            var Sensorlist = SensorList;
            // With select-all on, eight sensors are checked at once, so only delete is offered;
            // view and rename stay dimmed and unhittable.
            if (IsChecked == true)
            {
                OpacityDataManagementEye = 0.2;
                OpacityDataManagementDelete = 3;
                OpacityDataManagementRename = 0.2;

                HitDelete = true;
                HitRename = false;
                HitEye = false;

                // Replaces SensorList with eight checked entries; the action state above is set
                // before that list exists.
                SensorListAdd(IsChecked);
            }
            else
            {
                // The sensor list is rebuilt with every box cleared, and the action state below
                // follows its count. For example, checkedCount 1 turns on view, rename and delete,
                // while 0 or 8 dims all three.
                SensorListAdd(false);
                checkedCount = SensorList.Count(x => x.IsChecked == true);
                if (checkedCount == 1)
                {
                    OpacityDataManagementEye = 3;
                    OpacityDataManagementDelete = 3;
                    OpacityDataManagementRename = 3;
                    HitDelete = true;
                    HitRename = true;
                    HitEye = true;
                }
                else if (checkedCount > 1 && checkedCount < 8)
                {
                    OpacityDataManagementEye = 0.2;
                    OpacityDataManagementDelete = 3;
                    OpacityDataManagementRename = 0.2;
                    HitDelete = true;
                    HitRename = false;
                    HitEye = false;
                }
                else if (checkedCount == 0)
                {
                    OpacityDataManagementEye = 0.2;
                    OpacityDataManagementDelete = 0.2;
                    OpacityDataManagementRename = 0.2;
                    HitDelete = false;
                    HitRename = false;
                    HitEye = false;
                }
                else if (checkedCount == 8)
                {
                    // A full list of eight dims all three actions here, unlike the select-all
                    // branch above, which keeps delete on.
                    OpacityDataManagementEye = 0.2;
                    OpacityDataManagementDelete = 0.2;
                    OpacityDataManagementRename = 0.2;
                    HitDelete = false;
                    HitRename = false;
                    HitEye = false;
                }
            }

        }

        /// <summary>
        /// Fetches every folder, passing null as the argument. A null result sets Folders and
        /// FilteredFolders to null rather than to an empty collection, so the bound list receives
        /// null.
        /// </summary>
        public async void LoadData()
        {
            var result = await FileHandlingService.GetAllFolders(null);
            if (result != null)
            {
                Folders = new ObservableCollection<BRIVONORFolder>(result);
                FilteredFolders = Folders;
            }
            else
            {
                Folders = null;
                FilteredFolders = Folders;
            }
        }

        /// <summary>
        /// Assigns a fresh collection through SensorList, which raises its notification so the view
        /// rebinds, then adds eight fixed sensors with the same ischecked value.
        /// ListViewCheckBoxChecked compares its count with eight to tick select-all. Only the first
        /// entry splits its text into SensorShort and Sensor; the rest carry the abbreviation
        /// inside Sensor.
        /// </summary>
        private void SensorListAdd(bool ischecked)
        {
            SensorList = new ObservableCollection<SensorModel>();
            SensorList.Add(new SensorModel { SensorShort = " EWT -", Sensor = "Entering Water Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "LWT - Leaving Water Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "RAT - Return Air Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "DAT - Discharge Air Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "DWT - Domestic Water Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "DRT - Discharge Refrig. Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "FZE - Freeze Evap.Temp.", IsChecked = ischecked });
            SensorList.Add(new SensorModel { Sensor = "FZC - Freeze Coaxial Temp.", IsChecked = ischecked });
        }

        /// <summary>
        /// Runs when a row check box changes. It records the row as SelectedFolder, then recomputes
        /// the action state from the sensors' IsChecked values, not from the folder passed in.
        /// </summary>
        private void ListViewCheckBoxChecked(Object obj)
        {
            // The command parameter must be a BRIVONORFolder; any other type throws
            // InvalidCastException here.
            SelectedFolder = (BRIVONORFolder)obj;
            // Before select-all has built SensorList, no sensor is checked.
            int c = SensorList?.Count(x => x.IsChecked == true) ?? 0;
            // One checked sensor enables all three actions; for example, 3 of 8 checked takes the
            // next branch, where only delete is on.
            if (c == 1)
            {
                checkedCount = c;
                OpacityDataManagementEye = 3;
                OpacityDataManagementDelete = 3;
                OpacityDataManagementRename = 3;
                HitDelete = true;
                HitRename = true;
                HitEye = true;
            }
            else if (c > 1)
            {
                checkedCount = c;
                OpacityDataManagementEye = 0.2;
                OpacityDataManagementDelete = 3;
                OpacityDataManagementRename = 0.2;

                HitDelete = true;
                HitRename = false;
                HitEye = false;
            }
            else if (c == 0)
            {
                checkedCount = c;
                OpacityDataManagementEye = 0.2;
                OpacityDataManagementDelete = 0.2;
                OpacityDataManagementRename = 0.2;

                HitDelete = false;
                HitRename = false;
                HitEye = false;
            }
            // This test stands apart from the chain above, so at 8 the delete-only state from c >
            // 1 stays and IsChecked becomes true. Setting that property only notifies the view and
            // does not run CheckedAndUncheck.
            if (c == 8)
            {
                checkedCount = c;
                IsChecked = SensorList.All(x => x.IsChecked == true);
            }
        }

        /// <summary>
        /// Shows only the rename cancel control and leaves FolderRenameSave as it was.
        /// </summary>
        private void ImageFun(object obj)
        {
            FolderRenameCancel = Visibility.Visible;
        }

        /// <summary>
        /// Hides both rename controls. SaveCloseFun below does the same, and neither renames
        /// anything; renaming goes through SaveCommand.
        /// </summary>
        private void CancelCloseFun(object obj)
        {
            FolderRenameSave = Visibility.Hidden;
            FolderRenameCancel = Visibility.Hidden;
        }
        private void SaveCloseFun(object obj)
        {
            FolderRenameSave = Visibility.Hidden;
            FolderRenameCancel = Visibility.Hidden;
        }

        private void ListViewCheckBoxCheckedFile(Object obj)
        {
        }
        #endregion
        #endregion
    }
}
