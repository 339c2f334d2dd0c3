/*
 * Backs the stored-snapshot pages: it lists snapshot folders, lists the files in either the
 * selected folder or the folder tied to the connected unit, and opens, renames and deletes them.
 * Most commands carry a category string, "folder", "file" or "viewsnapshot", and each handler
 * switches on it; any other string does nothing. SelectedFolder, SelectedFile, Files/FilteredFiles
 * and currentFolderName are the shared state: ViewStoredSnapshot sets currentFolderName, and the
 * "viewsnapshot" rename and delete paths and the file viewer read it later. After a rename or
 * delete the list is fetched again and ResetProperties clears the selection and search state.
 */
using LANVETEC.Helpers;
using LANVETEC.Interface;
using LANVETEC.Model;
using LANVETEC.Service.FileOperation;
using LANVETEC.View;
using LANVETEC.View.Popups;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace LANVETEC.ViewModel
{
    public class SnapshotViewModel : BaseUnitDataViewModel
    {
        /// <summary>
        /// Injected navigator, used only to move to the "Stored Snapshot File" page once a folder's
        /// files are loaded.
        /// </summary>
        private readonly IModernNavigator _navInstance;
        /// <summary>
        /// Folder looked up from the connected unit's serial number in ViewStoredSnapshot; the
        /// "viewsnapshot" rename and delete reload from it, and the file viewer falls back to it
        /// when no folder is selected.
        /// </summary>
        private string currentFolderName;
        /// <summary>
        /// Folder name recorded in the FileDetails of an opened snapshot; written only in
        /// ViewDetailCommandExecute.
        /// </summary>
        private string folderName;

        /// <summary>
        /// Each read builds a new RelayCommand whose parameter is cast to string before it is
        /// passed on, so a non-string parameter throws when the command runs.
        /// </summary>
        public ICommand NameSortCommand
        {
            get
            {
                return new RelayCommand(obj => NameSorting((string)obj));
            }
        }

        public ICommand DateSortCommand
        {
            get
            {
                return new RelayCommand(obj => DateSorting((string)obj));
            }
        }

        public ICommand SerialSortCommand
        {
            get
            {
                return new RelayCommand(obj => SerialSorting((string)obj));
            }
        }

        /// <summary>
        /// Backing values for the two Opacity properties below, starting fully visible; 0.3 is the
        /// dimmed value used while a prompt or snapshot is open.
        /// </summary>
        public double _opacityDataSnapshotFile { get; private set; } = 1.0;
        public double _opacityStoredSnapshotFolder { get; private set; } = 1.0;

        public SnapshotViewModel(IModernNavigator navigator)
        {
            this._navInstance = navigator;
            // The stored-snapshot view starts undimmed; opening or deleting a file from it drops
            // this to 0.3.
            ViewStoredDataSnapHotOpacity = 1.0;
        }

        public ICommand CancelClose
        {
            get
            {
                return new RelayCommand(obj => CancelCommandExecute((string)obj));
            }
        }

        public double OpacityDataSnapshotFile
        {
            get
            {
                return _opacityDataSnapshotFile;
            }
            set
            {
                _opacityDataSnapshotFile = value;
                // Passes a null property name instead of this property's name; under
                // INotifyPropertyChanged that signals every property changed, so all bindings on
                // this object refresh.
                RaisePropertyChanged(null);
            }
        }

        public double OpacityStoredSnapshotFolder
        {
            get
            {
                return _opacityStoredSnapshotFolder;
            }
            set
            {
                _opacityStoredSnapshotFolder = value;
                RaisePropertyChanged(null);
            }
        }

        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand(obj => ViewDetailCommandExecute((string)obj));
            }
        }

        public ICommand SaveClose
        {
            get
            {
                return new RelayCommand(obj => SaveCloseExecute((string)obj));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(obj => DeleteCommandExecute((string)obj));
            }
        }

        /// <summary>
        /// Empties the pending edit text for the given category; SelectedFolder or SelectedFile
        /// must be set for its category, and other strings are ignored.
        /// </summary>
        public void ClearEditText(string category)
        {
            switch (category)
            {
                case "folder":
                    SelectedFolder.EditFolderName = string.Empty;
                    break;
                case "file":
                    SelectedFile.EditFileName = string.Empty;
                    break;

            }
        }

        /// <summary>
        /// Cancels an edit by handing the same category to ResetEdit; "viewsnapshot" and other
        /// strings fall through with no effect.
        /// </summary>
        public void CancelCommandExecute(string category)
        {
            switch (category)
            {
                case "folder":
                    ResetEdit("folder");
                    break;
                case "file":
                    ResetEdit("file");
                    break;
            }
        }

        /// <summary>
        /// Opens a folder's file list or a single snapshot file. Being async void, it cannot report
        /// errors to the caller, so every exception is swallowed and the page stays as it was.
        /// </summary>
        private async void ViewDetailCommandExecute(string category)
        {
            try
            {
                switch (category)
                {
                    case "folder":
                        // Only exactly one checked folder proceeds; zero or several do nothing.
                        // The files are then read from SelectedFolder, not from the checked item,
                        // so the two are expected to match.
                        if (FilteredFolders != null && FilteredFolders.Where(c => c.IsChecked).Count() == 1)
                        {
                            SelectedFolder.IsEditing = false;
                            SelectedFolder.EditFolderName = string.Empty;

                            // A null result clears Files and FilteredFiles, so the next page opens
                            // with no list rather than the previous folder's files.
                            var filesList = await FileHandlingService.GetSnapshotFiles(SelectedFolder);

                            if (filesList != null)
                            {
                                Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filesList);
                                FilteredFiles = Files;
                            }
                            else
                            {
                                Files = null;
                                FilteredFiles = Files;
                            }

                            // Navigation follows the list assignment so the file page binds to the
                            // freshly loaded files.
                            _navInstance.NavigateTo("Stored Snapshot File");
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = true;
                        }

                        break;
                    case "file":
                        if (FilteredFiles != null)
                        {
                            if (FilteredFiles.Where(c => c.IsChecked).Count() == 1)
                            {
                                // Dims this view and the file list while the snapshot opens;
                                // nothing in this method restores them.
                                ViewStoredDataSnapHotOpacity = 0.3;
                                OpacityDataSnapshotFile = 0.3;

                                SelectedFile.IsEditing = false;
                                SelectedFile.EditFileName = string.Empty;
                                ResetEdit("file");
                                var file = await FileHandlingService.ReadSnapshotDataFromFile(SelectedFile);

                                // With no selected folder (the unit-folder path from
                                // ViewStoredSnapshot), currentFolderName is used; otherwise
                                // SelectedFolder.FolderName. If both are null, reading
                                // SelectedFolder.FolderName throws and the catch ends the call
                                // silently.
                                if (SelectedFolder == null && currentFolderName != null)
                                {
                                    folderName = currentFolderName;
                                }
                                else
                                {
                                    folderName = SelectedFolder.FolderName;
                                }

                                FileDetails fileDetails = new FileDetails()
                                {
                                    FolderName = folderName,
                                    FileName = SelectedFile.FileName
                                };

                                // Fills the HPCDataTransfer singleton from the service locator on
                                // first use so the two calls below have an instance.
                                if (HPCDataTransfer.Instance == null)
                                {
                                    HPCDataTransfer.Instance = ServiceLocator.Current.GetInstance<HPCDataTransfer>();
                                }
                                // File details are set before ViewSnapshot so the viewer knows
                                // which folder and file it is showing.
                                HPCDataTransfer.Instance.SetFileDetails(fileDetails);
                                HPCDataTransfer.Instance.ViewSnapshot(file);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Renames a folder or file from its edit text. The text must be non-empty and fully match
        /// a fixed character class within a 250 ms timeout: "Batch 2" passes, while "a/b" fails
        /// because '/' is not in the class. A timeout throws and is swallowed by the catch. An
        /// unchanged name does nothing, and ResetProperties is then skipped.
        /// </summary>
        public async void SaveCloseExecute(string category)
        {
            try
            {
                switch (category)
                {
                    case "folder":
                        if (SelectedFolder != null && !string.IsNullOrEmpty(SelectedFolder.EditFolderName) && Regex.IsMatch(SelectedFolder.EditFolderName, "^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            if (SelectedFolder.FolderName != SelectedFolder.EditFolderName)
                            {
                                await FileHandlingService.RenameFolder(SelectedFolder);

                                // LoadData is async void and not awaited, so ResetProperties runs
                                // before the folder list is reloaded.
                                LoadData();
                                ResetProperties();
                            }
                        }
                        break;
                    case "file":
                        if (SelectedFile != null && !string.IsNullOrEmpty(SelectedFile.EditFileName) && Regex.IsMatch(SelectedFile.EditFileName, "^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            if (SelectedFile.FileName != SelectedFile.EditFileName)
                            {
                                await FileHandlingService.RenameFile(SelectedFile);

                                // The "file" path reloads from SelectedFolder; if the reload
                                // returns null, the old list stays on screen.
                                var filesList = await FileHandlingService.GetSnapshotFiles(SelectedFolder);

                                if (filesList != null)
                                {
                                    Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filesList);
                                    FilteredFiles = Files;
                                }
                                ResetProperties();
                            }
                        }
                        break;
                    case "viewsnapshot":
                        if (SelectedFile != null && !string.IsNullOrEmpty(SelectedFile.EditFileName) && Regex.IsMatch(SelectedFile.EditFileName, "^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            if (SelectedFile.FileName != SelectedFile.EditFileName)
                            {
                                await FileHandlingService.RenameFile(SelectedFile);

                                // The "viewsnapshot" path reloads from the unit's folder instead,
                                // since that view has no selected folder.
                                var filesList = await FileHandlingService.GetSnapshotFiles(currentFolderName);

                                if (filesList != null)
                                {
                                    Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filesList);
                                    FilteredFiles = Files;
                                }
                                ResetProperties();
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes checked folders or files after a Yes/No prompt. While the prompt is open this
        /// page, the live monitor and the breadcrumb are dimmed to 0.3, and each is set back to 1
        /// afterwards whatever the answer.
        /// </summary>
        private async void DeleteCommandExecute(string category)
        {
            try
            {
                switch (category)
                {
                    case "folder":
                        if (FilteredFolders != null && FilteredFolders.Any(r => r.IsChecked))
                        {
                            OpacityStoredSnapshotFolder = 0.3;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

                            // The checked folders are captured before the prompt so the delete
                            // acts on what was checked when the user pressed delete.
                            List<BRIVONORFolder> folderList = FilteredFolders.Where(c => c.IsChecked).ToList();

                            if (CustomMessageBox.Show("If you delete the folder(s), both the snapshot and configuration file(s) inside the folder will also be deleted.Do you want to continue?", "", MessageBoxButton.YesNo, 200, 16) == MessageBoxResult.Yes)
                            {
                                if (folderList != null)
                                {
                                    await FileHandlingService.DeleteListofFolders(folderList);
                                }

                                // The folder list is fetched once to see whether any folders
                                // remain; if so, LoadData fetches it again and applies the
                                // live/demo filter, and if not, both lists are cleared.
                                var folders = await FileHandlingService.GetAllFolders(null);

                                if (folders != null)
                                {
                                    LoadData();
                                }
                                else
                                {
                                    Folders = null;
                                    FilteredFolders = Folders;
                                }
                                ResetProperties();
                            }
                            // Restoring here covers both Yes and No; an exception skips it and the
                            // catch below restores instead.
                            OpacityStoredSnapshotFolder = 1;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        }
                        break;
                    case "file":
                        if (FilteredFiles != null)
                        {
                            if (FilteredFiles.Any(r => r.IsChecked))
                            {
                                OpacityDataSnapshotFile = 0.3;
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

                                if (CustomMessageBox.Show("Selected file(s) is going to be deleted.Do you want to continue?", "", MessageBoxButton.YesNo, 150, 16) == MessageBoxResult.Yes)
                                {
                                    // The handler is async void and not awaited, so the opacity
                                    // restore below runs before the deletion and reload finish.
                                    DeleteConfirmationPopup_PositiveButtonClickEventHandler();
                                }
                            }
                        }
                        // Unlike the folder case, the restore sits outside the checks, so it also
                        // runs when nothing is checked.
                        OpacityDataSnapshotFile = 1;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        break;

                    case "viewsnapshot":
                        if (FilteredFiles != null)
                        {
                            if (FilteredFiles.Any(r => r.IsChecked))
                            {
                                ViewStoredDataSnapHotOpacity = 0.3;
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                                if (CustomMessageBox.Show("Delete Confirmation", "Selected file(s) is going to be deleted.Do you want to continue?", MessageBoxButton.YesNo, 150, 20) == MessageBoxResult.Yes)
                                {
                                    DeleteConfirmationSnapshotfilePopup_PositiveButtonClickEventHandler();
                                }
                            }
                        }
                        ViewStoredDataSnapHotOpacity = 1;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        break;
                }
            }
            catch (Exception)
            {
                // A failed folder delete or reload still brings the dimmed page back.
                OpacityStoredSnapshotFolder = 1;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
            }
        }

        /// <summary>
        /// Deletes the checked files and reloads the unit's folder through currentFolderName; the
        /// "viewsnapshot" delete path calls it. A null reload clears both lists.
        /// </summary>
        private async void DeleteConfirmationSnapshotfilePopup_PositiveButtonClickEventHandler()
        {
            try
            {
                // Checked files are read at confirm time, after the prompt closes, not when delete
                // was pressed.
                List<BRIVONORFile> fileList = FilteredFiles.Where(c => c.IsChecked).ToList();

                if (fileList != null)
                {
                    await FileHandlingService.DeleteListofFiles(fileList);
                }

                var filesList = await FileHandlingService.GetSnapshotFiles(currentFolderName);

                if (filesList != null)
                {
                    Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filesList);
                    FilteredFiles = Files;
                }
                else
                {
                    Files = null;
                    FilteredFiles = null;
                }
                ResetProperties();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same delete-and-reload sequence as above, but the list is reloaded from SelectedFolder
        /// for the "file" path.
        /// </summary>
        private async void DeleteConfirmationPopup_PositiveButtonClickEventHandler()
        {
            try
            {
                List<BRIVONORFile> fileList = FilteredFiles.Where(c => c.IsChecked).ToList();

                if (fileList != null)
                {
                    await FileHandlingService.DeleteListofFiles(fileList);
                }

                var filesList = await FileHandlingService.GetSnapshotFiles(SelectedFolder);

                if (filesList != null)
                {
                    Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filesList);
                    FilteredFiles = Files;
                }
                else
                {
                    Files = null;
                    FilteredFiles = null;
                }
                ResetProperties();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fetches every folder (the null argument), keeps those passed by FilterLiveAndDemoFolders
        /// and shows them; a null result leaves the current folders untouched.
        /// </summary>
        public async void LoadData()
        {
            var list = await FileHandlingService.GetAllFolders(null);

            if (list != null)
            {
                Folders = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFolder>(FilterLiveAndDemoFolders(list));
                FilteredFolders = Folders;
            }
        }


        /// <summary>
        /// Loads the files of the connected unit's folder, which is looked up by its serial number
        /// in the device list. An empty or missing folder name clears the list. The result is
        /// stored in currentFolderName for the later "viewsnapshot" actions.
        /// </summary>
        public async void ViewStoredSnapshot()
        {
            try
            {
                if (HPCDataTransfer.Instance == null)
                {
                    HPCDataTransfer.Instance = ServiceLocator.Current.GetInstance<HPCDataTransfer>();
                }
                currentFolderName = await DeviceListHandlingService.Instance.GetValueForKey(HPCDataTransfer.Instance.SerialNumber);

                if (!string.IsNullOrEmpty(currentFolderName))
                {
                    var filelist = await FileHandlingService.GetSnapshotFiles(currentFolderName);

                    // Demo mode keeps only the "Demo__Live Snapshot" file and other modes drop it.
                    // For files "Demo__Live Snapshot" and "Run1", demo shows only the first and
                    // live shows only "Run1"; the lowercase comparison makes case irrelevant.
                    if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                    {
                        filelist = filelist?.Where(x => x.FileName.ToLower() == "Demo__Live Snapshot".ToLower()).ToList();
                    }
                    else
                    {
                        filelist = filelist?.Where(x => x.FileName.ToLower() != "Demo__Live Snapshot".ToLower()).ToList();
                    }

                    if (filelist != null)
                    {
                        Files = new System.Collections.ObjectModel.ObservableCollection<BRIVONORFile>(filelist);
                        FilteredFiles = Files;
                    }
                    else
                    {
                        Files = null;
                        FilteredFiles = Files;
                    }
                }
                else
                {
                    Files = null;
                    FilteredFiles = Files;
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Returns the page to its idle state after an action: select-all boxes unchecked,
        /// view/edit and delete buttons at the OPACITY value, Enablebutton hidden and both search
        /// boxes emptied.
        /// </summary>
        public void ResetProperties()
        {
            SelectAllChecked = false;
            SelectAllFileChecked = false;
            FileViewEditOpacity = FolderViewEditOpacity = OPACITY;
            FileDeleteOpacity = FolderDeleteOpacity = OPACITY;
            Enablebutton = Visibility.Hidden;
            FileSearchText = string.Empty;
            FolderSearchText = string.Empty;

            // Edit buttons are shown only outside demo mode, so demo snapshots cannot be renamed.
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
            {
                ShowEditButton = false;
                ShowFileEditButton = false;
            }
            else
            {
                ShowEditButton = true;
                ShowFileEditButton = true;
            }
        }
    }
}
