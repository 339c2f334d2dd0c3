/*
 * Maps page keys to URIs, shows the chosen page in a WPF Frame named "MainFrame" found in the main
 * window's visual tree, and records visited keys in three lists. It also pushes header text, menu
 * highlight brushes and breadcrumb text into the MainPageViewModel from the ServiceLocator and
 * into the frame's DataContext cast to ConnectionHandler. Configure must register a key before
 * NavigateTo can show it. NavigateTo stores the key in _pageName, then sets the frame,
 * highlighting, history and CurrentPageKey, and then refreshes the header and the breadcrumbs,
 * which all switch on _pageName. GoBack trims the static HistoryList and navigates again. Most
 * methods swallow exceptions, so a failed step leaves the remaining state as it was.
 */
using LANVETEC.ViewModel;
using GalaSoft.MvvmLight.Views;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANVETEC.Interface;

namespace LANVETEC.Services
{

    /// <summary>
    /// Navigation for the WPF shell. It raises PropertyChanged from the CurrentPageKey setter,
    /// which is the only place in this class that raises it.
    /// </summary>
    public class NavigationService : INavigationService, IModernNavigator
    {
        /// <summary>
        /// Registered page URIs by key. Configure writes it and NavigateTo reads it, and both
        /// methods also lock on this dictionary.
        /// </summary>
        private readonly Dictionary<string, Uri> _pagesByKey;
        /// <summary>
        /// Gets every key that NavigateTo reaches, duplicates included. Its only reader is Count,
        /// and ClearHistory empties it.
        /// </summary>
        private readonly List<string> _historic;
        /// <summary>
        /// Backing field for CurrentPageKey, which raises PropertyChanged only when this value
        /// changes.
        /// </summary>
        private string _currentPageKey;

        /// <summary>
        /// Holds null until NavigateTo finds the frame, and GetBreadcrumbMenu returns early while
        /// it is null. Each navigation searches the visual tree again and replaces it.
        /// </summary>
        private Frame _mainFrame;

        /// <summary>
        /// HistoryList is static, so constructing another instance replaces the history list shared
        /// by all instances with an empty one. Count starts at 0 because _historic is new.
        /// </summary>
        public NavigationService()
        {
            _pagesByKey = new Dictionary<string, Uri>();
            BreadcrumbMenuList = new List<string>();
            _historic = new List<string>();
            HistoryList = new List<string>();
            Count = _historic.Count();
        }


        /// <summary>
        /// Unique keys in first-visit order, with "Main Page" put first on the first navigation.
        /// Its count drives CanGoBack, and GoBack removes entries from it.
        /// </summary>
        public static List<string> HistoryList { get; set; }
        
        /// <summary>
        /// Unique keys visited, excluding "Main Page", which GetBreadcrumbMenu removes on every
        /// call. In the Live Monitor breadcrumb, its entries are matched against the current key.
        /// </summary>
        public List<string> BreadcrumbMenuList { get; set; }

        /// <summary>
        /// Set first thing in NavigateTo, before anything that can throw. A navigation that fails
        /// still changes which case the header, highlight and breadcrumb switches select.
        /// </summary>
        public string _pageName { get; set; }

        /// <summary>
        /// Assigned only after the frame source and highlighting succeed. If NavigateTo fails
        /// earlier, the previous parameter stays.
        /// </summary>
        public object Parameter { get; private set; }

        public string CurrentPageKey
        {
            get { return _currentPageKey; }

            private set
            {
                if (_currentPageKey == value)
                {
                    return;
                }

                _currentPageKey = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Size of _historic after the latest NavigateTo. A revisit still adds one, so [Main Page,
        /// Live Monitor, Main Page] gives 3. ClearHistory leaves this value unchanged.
        /// </summary>
        public int Count { get; set; }
        public string BreadcrumbText { get; set; }
        /// <summary>
        /// A plain property with no change notification. EnableBackButtonAndHeaderText sets it true
        /// only when HistoryList holds two or more keys.
        /// </summary>
        public bool CanGoBack { get; set; }


        /// <summary>
        /// The breadcrumbs are rebuilt while HistoryList still holds entries, so the
        /// HistoryList.Last() call in GetBreadcrumbMenu does not throw here. HistoryList is emptied
        /// only after that. After Clear the list is empty, so CanGoBack ends false.
        /// </summary>
        public void ClearHistory()
        {
            _historic.Clear();
           
            BreadcrumbMenuList.Clear();
            GetBreadcrumbMenu();
            HistoryList.Clear();

            if (HistoryList.Count == 0)
            {
                CanGoBack = false;
            }
        }

        /// <summary>
        /// The four header fields are reset first. Cases that set only HeaderText therefore leave
        /// no second header and hidden underlines, and a key with no case, such as "User Guide",
        /// "DemoMode" or "Legal", leaves HeaderText empty.
        /// </summary>
        public void EnableBackButtonAndHeaderText()
        {
            ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = String.Empty;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = String.Empty;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Underline = Visibility.Hidden;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderUnderline = Visibility.Hidden;
            try
            {
                // Amounts to two or more entries. For example, [Main Page] gives false and [Main
                // Page, Live Monitor] gives true.
                if (HistoryList.Count > 0 && HistoryList.Count != 1)
                    CanGoBack = true;
                else
                    CanGoBack = false;

                // Case labels must match the keys passed to NavigateTo exactly, including spaces
                // and capitals. Page keys differ from header text in places, for example "Stored
                // Snapshot File" shows "Stored Data Snapshot".
                switch (_pageName)
                {

                    // No other case here sets EnableHeaderNavigation, so other pages keep whatever
                    // value it already had.
                    case "Main Page":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Ixdalin EasyStart";

                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = String.Empty;

                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderTextForeground =
                            (Brush)new BrushConverter().ConvertFromString("#005691");
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().EnableHeaderNavigation = false;
                        
                        break;
                    // Live Monitor and Fault History show the same two header labels, and the
                    // underline marks which of the two is active.
                    case "Live Monitor":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Live Monitor";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = "Fault History";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Underline = Visibility.Hidden;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderUnderline = Visibility.Visible;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2TextForeground =
                            (Brush)new BrushConverter().ConvertFromString("#000000");
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderTextForeground =
                            (Brush)new BrushConverter().ConvertFromString("#005691");
                        // Runs on every header refresh for this key. GoBack refreshes the header
                        // both inside NavigateTo and again afterwards, so a GoBack to Live Monitor
                        // makes this call twice.
                        ServiceLocator.Current.GetInstance<HPCDataTransfer>().DiagramPage(null);
                        break;
                    case "Fault History":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Live Monitor";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = "Fault History";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2TextForeground =
                            (Brush)new BrushConverter().ConvertFromString("#000000");
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderTextForeground =
                            (Brush)new BrushConverter().ConvertFromString("#005691");
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Underline = Visibility.Visible;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderUnderline = Visibility.Hidden;
                        break;
                    case "Configure Unit Settings":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Configure Unit Settings";
                        break;
                    case "Stored Data Configuration File":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Configuration";
                        break;
                    case "Stored Snapshot File":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot";
                        break;
                    case "Unit Information":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Unit Information";
                        break;
                    case "App Information":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "App Information";
                        break;
                    case "ViewStoredSnapshotLiveMonitor":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot";
                        break;
                    case "Stored Data Snapshot":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot";
                        break;
                    case "Stored Data Configuration":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Configuration";
                        break;
                    case "Contact Information":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Contact Information";
                        break;
                    case "Connect To Unit":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Connect To Unit";
                        break;
                }
                
            }
            catch (Exception)
            {
                
            }



        }
        /// <summary>
        /// Resets every menu brush to its default, then highlights at most the one that matches
        /// _pageName. Keys with no case here, such as "Main Page" or "Stored Snapshot File", leave
        /// nothing highlighted. There is no try block here, but NavigateTo calls this inside its
        /// own.
        /// </summary>
        public void HighlightExtendedMenu()
        {
            ServiceLocator.Current.GetInstance<MainPageViewModel>().LiveMonitorSelected =
                            (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().ConfigureUnitSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().AppInfoSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().UnitInfoSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().StoreDataConfigurationUnitSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().StoreDataSnapshotSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().FaultSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().UserGuideSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().ContactInfoSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().DemoModeSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            ServiceLocator.Current.GetInstance<MainPageViewModel>().LegalSelected =
                    (Brush)new BrushConverter().ConvertFromString("#000000");
            // The Connect To Unit item has its own resting brush, unlike the other items, which
            // all reset to "#000000".
            ServiceLocator.Current.GetInstance<MainPageViewModel>().ConnectUnitSelected =
                    (Brush)new BrushConverter().ConvertFromString("#525f6B");
            // This switch has cases the header switch lacks, such as "User Guide", "DemoMode" and
            // "Legal", and lacks the file and snapshot-view keys that the header switch handles.
            switch (_pageName)
            {
                case "Main Page":
                    break;
                case "Fault History":
                    
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().FaultSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Live Monitor":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().LiveMonitorSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Configure Unit Settings":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().ConfigureUnitSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "User Guide":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().UserGuideSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "App Information":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().AppInfoSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Unit Information":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().UnitInfoSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Stored Data Configuration":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().StoreDataConfigurationUnitSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Stored Data Snapshot":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().StoreDataSnapshotSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Contact Information":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().ContactInfoSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "DemoMode":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().DemoModeSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Legal":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().LegalSelected =
                        (Brush) new BrushConverter().ConvertFromString("#005691");
                    break;
                case "Connect To Unit":
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().ConnectUnitSelected =
                        (Brush)new BrushConverter().ConvertFromString("#005691");
                    break;
            }
        }

        /// <summary>
        /// With no history it only clears CanGoBack. With one entry it shows that entry again. With
        /// two or more it first drops an entry as described below. The header is refreshed twice,
        /// once inside NavigateTo and once at the end.
        /// </summary>
        public void GoBack()
        {
            if (HistoryList.Count == 0)
            {
                CanGoBack = false;
                return;
            }

            // The earlier return leaves only counts of one or more here, so this test selects two
            // or more entries.
            if (HistoryList.Count > 0 && HistoryList.Count != 1)
            {
                // Drops the current page, then shows the last one left. For example, [Main Page,
                // Live Monitor, Fault History] becomes [Main Page, Live Monitor] and Live Monitor
                // is shown. NavigateTo finds that key already present and does not add it again.
                // A revisited page is not last in the list, so it is removed where it stands; Main
                // Page stays first, and the last entry goes instead.
                if (CurrentPageKey == "Main Page" || !HistoryList.Remove(CurrentPageKey))
                {
                    // Also runs when CurrentPageKey is not in the list, for example after a
                    // NavigateTo that failed before adding its key. For example, [Main Page, Live
                    // Monitor] with CurrentPageKey "Main Page" becomes [Main Page] and shows Main
                    // Page.
                    HistoryList.RemoveAt(HistoryList.Count - 1);
                }
                // The key is already in HistoryList and BreadcrumbMenuList, so neither grows, but
                // _historic and Count do.
                NavigateTo(HistoryList.Last());
            }
            else
                NavigateTo(HistoryList.Last());
            // NavigateTo has usually set this already. If NavigateTo threw, this still moves
            // CurrentPageKey to the last remaining entry.
            CurrentPageKey = HistoryList.Last();
            EnableBackButtonAndHeaderText();
        }
        /// <summary>
        /// Navigates with a null Parameter, which replaces any earlier parameter once the
        /// navigation gets that far.
        /// </summary>
        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        /// <summary>
        /// The whole body holds the same lock as Configure, so registering and navigating never
        /// touch the dictionary at once. Any exception is swallowed. An unregistered key throws
        /// KeyNotFoundException at the frame assignment and skips every later step, but only when
        /// the frame is found. If the frame is not found, the dictionary is not read and the key
        /// still goes into the history.
        /// </summary>
        public virtual void NavigateTo(string pageKey, object parameter)
        {
            _pageName = pageKey;
            lock (_pagesByKey)
            {
                try
                {
                    // The search runs again on every call, so a replaced frame is picked up. A
                    // null MainWindow makes the child-count call throw, which the catch absorbs.
                    _mainFrame = GetDescendantFromName(Application.Current.MainWindow, "MainFrame") as Frame;

                    if (_mainFrame != null)
                    {
                        _mainFrame.Source = _pagesByKey[pageKey];
                    }
                    // Reads _pageName, which was set above, so the highlight follows the requested
                    // key even before CurrentPageKey changes.
                    HighlightExtendedMenu();
                    Parameter = parameter;
                    _historic.Add(pageKey);

                    // Makes Main Page the root that GoBack falls back to. A first NavigateTo("Live
                    // Monitor") on an empty list gives [Main Page, Live Monitor].
                    if (!HistoryList.Contains("Main Page"))
                    {
                        HistoryList.Add("Main Page");
                    }
                    // A revisit keeps the key's original position. For example, [Main Page, Live
                    // Monitor, Fault History] stays unchanged after NavigateTo("Live Monitor").
                    if (!HistoryList.Contains(pageKey))
                    {
                        HistoryList.Add(pageKey);
                    }

                    if (!BreadcrumbMenuList.Contains(pageKey))
                    {
                        BreadcrumbMenuList.Add(pageKey);
                    }

                    // Set after the lists are updated, so PropertyChanged handlers see the new
                    // history.
                    CurrentPageKey = pageKey;
                    Count = _historic.Count();

                    // The header refresh reads HistoryList.Count and must come after the additions
                    // above. The breadcrumb step then relies on the frame found above and may
                    // overwrite HeaderText for the file pages.
                    EnableBackButtonAndHeaderText();
                    GetBreadcrumbMenu();
                }
                catch (Exception)
                {
                    
                }
          
            }
        }

        /// <summary>
        /// A second Configure with the same key replaces its URI instead of failing. A null key
        /// makes the dictionary throw, and nothing here catches it.
        /// </summary>
        public void Configure(string key, Uri pageType)
        {
            lock (_pagesByKey)
            {
                if (_pagesByKey.ContainsKey(key))
                {
                    _pagesByKey[key] = pageType;
                }
                else
                {
                    _pagesByKey.Add(key, pageType);
                }
            }
        }

        // returns null when not found
        private static FrameworkElement GetDescendantFromName(DependencyObject parent, string name)
        {
            // Depth-first, pre-order search. Each child's Name is checked before its own children
            // are searched, and the first match wins. Children that are not FrameworkElements are
            // skipped, and so is everything beneath them.
            var count = VisualTreeHelper.GetChildrenCount(parent);
            if (count < 1)
            {
                return null;
            }

            for (var i = 0; i < count; i++)
            {
                var frameworkElement = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (frameworkElement != null)
                {
                    if (frameworkElement.Name == name)
                    {
                        return frameworkElement;
                    }

                    // Searches this child's subtree before moving to the next sibling, so a deep
                    // match under an earlier child beats a shallow one under a later child.
                    frameworkElement = GetDescendantFromName(frameworkElement, name);
                    if (frameworkElement != null)
                    {
                        return frameworkElement;
                    }
                }
            }
            return null;
        }




        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, which is "CurrentPageKey" for the
        /// setter above.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// position is parsed with Convert.ToInt32 and is used only by the Live Monitor case. A
        /// null position gives 0, and text that is not a number throws FormatException, which is
        /// caught. Home text, current-page text and the level flag are reset on every call before
        /// the switch fills them. The cast to ConnectionHandler is checked only at run time, and a
        /// failure there is swallowed.
        /// </summary>
        public void GetBreadcrumbMenu(string position = null)
        {
            if (_mainFrame == null)
            {
                return;
            }

            try
            {
                ((ConnectionHandler) _mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                ((ConnectionHandler) _mainFrame.DataContext).BreadcrumbTextCurrentPage = String.Empty;
                ((ConnectionHandler) _mainFrame.DataContext).ShowBreadCrumbMenuLevel = true;
                // Runs on every call, so "Main Page" stays out of the breadcrumbs until a later
                // navigation to it adds it back.
                if (BreadcrumbMenuList.Contains("Main Page"))
                {
                    BreadcrumbMenuList.Remove("Main Page");
                }

                // Throws InvalidOperationException when HistoryList is empty. The catch then ends
                // the method before the switch, leaving only the reset texts.
                HistoryList.Last();
                switch (_pageName)
                {
                    case "Main Page":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = String.Empty;
                        break;
                    case "Fault History":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =  "Monitor Unit : Fault History - Unit Fault Records ";
                        break;
                    case "Live Monitor":
                        // Overwrites BreadcrumbText on each pass, so it ends as "Home" joined
                        // straight to the last entry, for example "HomeFault History".
                        foreach (var item in BreadcrumbMenuList)
                        {

                            BreadcrumbText = "Home" + item;
                        }

                        // Both descriptors get the same parsed position, which later selects the
                        // sub page label.
                        var breadcrumbs = new List<BreadcrumbMenu>
                        {
                            new BreadcrumbMenu(Convert.ToInt32(position))
                            {
                                PageIdentificationName = "Live Monitor",
                                UnitNameParent = "Monitor Unit ",
                                MainPageSubPage = new PageName
                                {
                                    MainPage = "Live Monitor ",
                                    SubMenuPage1 = "Diagram",
                                    SubMenuPage2 = "Graph",
                                    SubMenuPage3 = "Data"
                                }
                            },
                            new BreadcrumbMenu(Convert.ToInt32(position))
                            {
                                PageIdentificationName = "Fault History",
                                UnitNameParent = "Monitor Unit",
                                MainPageSubPage = new PageName
                                {
                                    MainPage = "Fault History",
                                    SubMenuPage1 = "Unit Fault Records"
                                }
                            }
                        };


                        // Contains matches substrings, so any breadcrumb key containing "Live
                        // Monitor" selects the matching descriptor. With position "1" the text
                        // becomes "Monitor Unit : Live Monitor - Graph", and with null it ends "-
                        // Diagram". Position 3 or more throws in GetSubPage, and that exception is
                        // caught after the text without the suffix has been set.
                        foreach (var name in BreadcrumbMenuList.Where(x => x.Contains(_pageName)).ToList())
                        {
                            var matchingBreadcrumbs =
                                breadcrumbs.Where(x => x.PageIdentificationName == name.ToString()).ToList();

                            ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home";
                            ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = matchingBreadcrumbs.FirstOrDefault()?.UnitNameParent  + ": " + matchingBreadcrumbs.FirstOrDefault()?.PageIdentificationName  ;

                            // Takes the first matching descriptor. If nothing matches, the
                            // null-conditional call below skips GetSubPage and its argument, so
                            // this null is never read.
                            BreadcrumbMenu breadMenu = null;
                            foreach (var br in matchingBreadcrumbs)
                            {
                                breadMenu = br;
                                break;
                            }
                            ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage + " - " + matchingBreadcrumbs.FirstOrDefault()
                                ?.GetSubPage(breadMenu.PagePosition);
                        }

                        break;
                    case "Configure Unit Settings":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Configure Unit Settings";
                        break;
                    // File pages hide the breadcrumb level and fill a second-level label. They
                    // also overwrite HeaderText, and because the header refresh runs before this
                    // in NavigateTo, this value is the one that stays.
                    case "Stored Data Configuration File":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPageCommandParameter = "Stored Data Configuration";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Configuration";
                        ((ConnectionHandler)_mainFrame.DataContext).ShowBreadCrumbMenuLevel = false;
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = "Unit Data Management : Stored Data Configuration ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHomeSecondLevel = "Stored Data Configuration File";
                        break;
                    case "User Guide":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Help : User Guide";
                        break;
                    case "Contact Information":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Help : Contact Information";
                        break;
                    case "App Information":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Information : App Information";
                        break;
                    case "Unit Information":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Information : Unit Information";
                        break;
                    case "Stored Data Configuration":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Unit Data Management : Stored Data Configuration";
                        break;
                    case "Stored Data Snapshot":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Unit Data Management : Stored Data Snapshot";
                        break;
                    case "Connect To Unit":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = "Connect To Unit";
                        break;
                    case "Legal":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage =
                            "Information : Legal";
                        break;
                    // Sets the same HeaderText as the header refresh but with a trailing space,
                    // and this later value is the one that stays.
                    case "Stored Snapshot File":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHome = "Home ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPageCommandParameter = "Stored Data Snapshot ";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot ";
                        ((ConnectionHandler)_mainFrame.DataContext).ShowBreadCrumbMenuLevel = false;
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = "Unit Data Management : Stored Data Snapshot ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHomeSecondLevel = "Stored Data Snapshot File";
                        break;
                    // A stored snapshot opened in Live Monitor points its command parameter at
                    // Live Monitor. The second-level label names the snapshot area it came from.
                    case "ViewStoredSnapshotLiveMonitor":
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPageCommandParameter = "Live Monitor ";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot ";
                        ((ConnectionHandler)_mainFrame.DataContext).ShowBreadCrumbMenuLevel = false;
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextCurrentPage = "Monitor Unit : Live Monitor ";
                        ((ConnectionHandler)_mainFrame.DataContext).BreadcrumbTextHomeSecondLevel = "Unit Data Management : Stored Data Snapshot";
                        break;
                }
            }
            catch (Exception)
            {

            }
           
        }

        /// <summary>
        /// Describes one breadcrumb entry. PagePosition chooses which of the three sub page labels
        /// GetSubPage returns.
        /// </summary>
        public class BreadcrumbMenu
        {
            public BreadcrumbMenu(int pagePosition)
            {
                this.PagePosition = pagePosition;
            }
            public int PagePosition { get; set; }
            public string BreadcrumbmenuText { get; set; }

            public List<string> SubMenuList { get; set; }

            public string PageIdentificationName { get; set; }
            public string UnitNameParent { get; set; }

            public PageName MainPageSubPage { get; set; }

            /// <summary>
            /// Returns fixed text for two keys and also stores it in BreadcrumbmenuText. Any other
            /// key returns an empty string and leaves that property as it was.
            /// </summary>
            public string GetBreadcrumbMenuText(string pageName)
            {
                string x = String.Empty;
                switch (pageName)
                {
                    case "Fault History":
                        return this.BreadcrumbmenuText = "Home >Monitor Unit :Fault HistoryUnit Fault Records ";
                    case "Configure Unit Settings":
                        return this.BreadcrumbmenuText = "Home >Fault HistoryUnit Fault Records ";
                }
                return x;

            }

            /// <summary>
            /// Rebuilds the list from the three sub page slots on every call and indexes it with
            /// PagePosition, which here equals the value passed in. Valid positions are 0 to 2. An
            /// unset slot yields null, for example position 1 on the Fault History descriptor. Any
            /// other position throws ArgumentOutOfRangeException.
            /// </summary>
            public string GetSubPage(int pagePosition)
            {
                SubMenuList = new List<string>();
                SubMenuList.Add(MainPageSubPage.SubMenuPage1);
                SubMenuList.Add(MainPageSubPage.SubMenuPage2);
                SubMenuList.Add(MainPageSubPage.SubMenuPage3);
                return SubMenuList[PagePosition];
            }
        }

        /// <summary>
        /// Labels for one page. GetSubPage reads the three sub page slots in order, as indexes 0, 1
        /// and 2.
        /// </summary>
        public class PageName
        {
            public string MainPage { get; set; }
            public string SubMenuPage1 { get; set; }
            public string SubMenuPage2 { get; set; }
            public string SubMenuPage3 { get; set; }
        }
    }
}
