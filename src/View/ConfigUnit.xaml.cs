/*
 * Code-behind for a configuration page that links its controls to the shared ConfigureUnit view
 * model and handles hover highlighting. At construction it gathers every NumericTextBox in column
 * 6 of the ContentData grid into ConfigureUnit.Instance.EntriesList. Page load and unload both ask
 * the view model to RetrieveData, and unload clears UpdateStateSave first. The mouse enter and
 * leave handlers on setting labels paint one row's panel blue (#005691) and restore all panels to
 * white. A separate pair of handlers does the same for the Date and Time rows, recording the
 * hovered label in selectedone.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LANVETEC.ViewModel;
using LANVETEC.View.CustomControls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;

namespace LANVETEC.View
{
    public partial class ConfigUnit : Page
    {
        /// <summary>
        /// Set by the Date/Time hover handlers to the label under the pointer. It is assigned on
        /// every pass of their loops, so it holds the last sender even when no highlight is
        /// applied. It is only read back inside those handlers.
        /// </summary>
        public Label selectedone { get; private set; }

        /// <summary>
        /// InitializeComponent must run before EntryAddToList, because the scan reads
        /// ContentData.Children, which exist only once the XAML has loaded.
        /// </summary>
        public ConfigUnit()
        {
            InitializeComponent();
            EntryAddToList();
        }

        private void CallBack(object state)
        {
        }

        /// <summary>
        /// Each time the page is shown, the shared singleton reloads its data.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ConfigureUnit.Instance.RetrieveData();
        }

        /// <summary>
        /// UpdateStateSave is cleared before the reload, so the RetrieveData call that follows runs
        /// with that flag off.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            ConfigureUnit.Instance.UpdateStateSave = false;
            ConfigureUnit.Instance.RetrieveData();
        }

        /// <summary>
        /// The demo label flag mirrors the connection status, but only when the DataContext
        /// changes, not when the status changes later.
        /// </summary>
        private void Page_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                ConfigureUnit.Instance.ActivateDemoModeLabel = true;
            else
                ConfigureUnit.Instance.ActivateDemoModeLabel = false;
        }

        /// <summary>
        /// Runs the view model's validation with the key "Date". Here the view model comes from the
        /// service locator, whereas the rest of the page uses ConfigureUnit.Instance.
        /// </summary>
        private void SystemDate_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Date");
        }

        /// <summary>
        /// Builds the list of editable numeric inputs that the view model works on. It walks
        /// ContentData's direct children, keeps those placed in grid column 6, and digs through
        /// Border, StackPanel and Grid to reach the NumericTextBox controls.
        /// </summary>
        private void EntryAddToList()
        {
            try
            {
                // A new collection replaces any earlier list, so entries are never duplicated
                // across calls.
                ConfigureUnit.Instance.EntriesList = new ObservableCollection<NumericTextBox>();

                foreach (UIElement element in ContentData.Children)
                {
                    // For each child the loop searches for a row index i matching the element's
                    // row. An element sits in a single row, so it matches at most one i and is
                    // added at most once. Rows at or past Children.Count - 1 are never matched.
                    for (int i = 0; i < ContentData.Children.Count - 1; i++)
                    {
                        if (Grid.GetRow(element) == i && Grid.GetColumn(element) == 6)
                        {
                            var elementType = element.GetType().Name;
                            // DatePicker and Label are excluded by type-name string, TimePicker
                            // and ToggleButton by exact type. Everything else left in column 6 is
                            // treated as a Border.
                            if (elementType != "DatePicker" && elementType != "Label" && element.GetType() != typeof(TimePicker) && element.GetType() != typeof(ToggleButton))
                            {
                                // If the element is not a Border, the as-cast yields null and this
                                // dereference throws. The empty catch then ends the whole scan,
                                // keeping only the entries added so far.
                                if ((element as Border).Child != null)
                                {
                                    // The Border's child is expected to be a StackPanel whose
                                    // children are all Grids. Any other shape throws an invalid
                                    // cast, which the catch absorbs.
                                    foreach (object stackPanel in ((element as Border).Child as StackPanel).Children)
                                    {
                                        foreach (object numericTextBoxItems in ((Grid)stackPanel).Children)
                                        {
                                            // This is an exact type comparison, so a subclass of
                                            // NumericTextBox would be skipped.
                                            if (numericTextBoxItems.GetType() == typeof(NumericTextBox))
                                            {
                                                ((NumericTextBox)numericTextBoxItems).IsValid = true;
                                                ((NumericTextBox)numericTextBoxItems).IsSameEntry = false;
                                                // Before adding, each box is reset to valid and not
                                                // a same-entry duplicate, so the list starts in a
                                                // clean state.
                                                ConfigureUnit.Instance.EntriesList.Add((NumericTextBox)numericTextBoxItems);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Hover handler for the setting labels. It whitens the label's own text, clears every row
        /// panel to white, then paints the matching row's panel blue, picked by the label's text.
        /// </summary>
        private void UIElement_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The sender must be a Label. This cast sits outside the try, so any other sender
            // throws out of the handler.
            DependencyObject labelParent = ((Label)sender).Parent;
            try
            {
                var gridParent = labelParent as Grid;
                // The whole body runs once per child of the parent grid. The reset and the switch
                // therefore repeat for each sibling, and the final colours are the same as after
                // one pass. If the parent is not a Grid, nothing changes.
                if (gridParent != null) foreach (var control in gridParent.Children)
                {
                    var label = (Label)sender;
                    // Only the child that is the sender itself gets white text.
                    if (ReferenceEquals(control, label))
                    {
                        label.Foreground = Brushes.White;
                    }
                    //reset all on mouse enter
                    FreezeProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    // Every panel goes back to white before one is highlighted, so at most one row
                    // is blue at a time. The lbl* entry foregrounds are not reset here;
                    // UIElement_OnMouseLeave restores them to #222222.
                    LowLoopControlSetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    HeatRecoverySetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    LowLoopWaterProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    CoolingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    FanOnlyCFM.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    DehumidificationCFMreduction.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    HeatingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    ModeofOperation.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    Downstaging.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    HeatRecoveryPackage.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    HeatRecoverySampleRate.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    LPCompressorDelay.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    LockoutReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    TemperatureUnits.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    NumberofLockouts.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    ElectricHeatSize.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    AlarmType.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    HighEfficiencyMode.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    CompressorRunTimeReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    ModelNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    SerialNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                    //colour code to swich colour on hover
                    switch (label.Content.ToString().Replace("Demo__", ""))
                    {
                        // The key is the label's text with "Demo__" stripped, so labels carrying
                        // that prefix hit the same cases. For example, "Demo__Alarm Type" becomes
                        // "Alarm Type" and highlights AlarmType. Text that matches no case leaves
                        // every panel white. Cases with a numeric entry also turn that entry's
                        // label white so it stays readable on the blue panel.
                        case "Freeze Protection Strategy":
                            FreezeProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblFreezeProtectionLabel.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Low Loop Control Set Point":
                            LowLoopControlSetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblLowLoopControlSetPoint.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Heat Recovery Set Point":
                            HeatRecoverySetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblHeatRecoveryEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        // This case and the others with no lbl line change only the panel
                        // background.
                        case "Low Loop Water Protection (Boilerless)":
                            LowLoopWaterProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Cooling CFM per Ton":
                            CoolingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblCFMEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Fan Only CFM per Ton":
                            FanOnlyCFM.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblFanEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Passive De-humidification CFM reduction":
                            DehumidificationCFMreduction.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblDehumEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Heating CFM per Ton":
                            HeatingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblHTGEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Mode of Compressor Operation":
                            ModeofOperation.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Down-staging":
                            Downstaging.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Heat Recovery Package":
                            HeatRecoveryPackage.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Heat Recovery Sample Rate":
                            HeatRecoverySampleRate.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblHeatRecSampleEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Alarm Type":
                            AlarmType.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Electric Heat Size":
                            ElectricHeatSize.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblElectricHeatEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Number of Lockouts":
                            NumberofLockouts.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Loop Pump/Valve Compressor Delay":
                            LPCompressorDelay.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            lblLPCompressorDelay.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                            break;

                        case "Units of Temperature":
                            TemperatureUnits.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Lockout Reset":
                            LockoutReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Date":
                            LPCompressorDelay.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "High Efficiency Mode":
                            HighEfficiencyMode.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Compressor Runtime Counter Reset":
                            CompressorRunTimeReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Model Number":
                            ModelNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;

                        case "Serial Number":
                            SerialNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                            break;
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Undoes any hover highlight. All row panels go back to white and the entry labels return
        /// to dark text (#222222), whichever row was highlighted. The sender's own text is then set
        /// to the blue #005691.
        /// </summary>
        private void UIElement_OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            //reset mouse on leave
            FreezeProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            LowLoopControlSetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            HeatRecoverySetPoint.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            LowLoopWaterProtectionLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            CoolingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            FanOnlyCFM.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            DehumidificationCFMreduction.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            HeatingCFMperTon.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            ModeofOperation.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            Downstaging.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            HeatRecoveryPackage.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            HeatRecoverySampleRate.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            LPCompressorDelay.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            LockoutReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            TemperatureUnits.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            NumberofLockouts.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            ElectricHeatSize.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            AlarmType.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            CompressorRunTimeReset.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            ModelNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            SerialNumberConfigLabel.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
            HighEfficiencyMode.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");

            // These are the foregrounds that the enter handler's switch may have turned white.
            // Some labels are reset more than once, which does no harm.
            lblCFMEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblHTGEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblFanEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblDehumEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblHeatRecSampleEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblHeatRecSampleEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblElectricHeatEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblHeatRecSampleEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblHeatRecoveryEntry.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblFreezeProtectionLabel.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblLPCompressorDelay.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            lblLowLoopControlSetPoint.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#222222");
            try
            {
                // Unlike the enter handler, the Label cast here is inside the try, so a non-Label
                // sender is swallowed after the colour resets have already run.
                var gridParent = ((Label)sender).Parent as Grid;
                if (gridParent != null)
                {
                    foreach (var item in gridParent.Children)
                    {
                        var lbl = (Label)sender;
                        if (ReferenceEquals(item, lbl))
                        {
                            // The sender's text becomes blue, not the dark #222222 used for the
                            // entry labels.
                            lbl.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hover handler for the Date and Time labels. It stores the sender in selectedone, whitens
        /// its text, and paints DateBorder or TimeBorder blue.
        /// </summary>
        private void UIElement_OnMouseEnterDateTime(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                var gridParent = ((Label)sender).Parent as Grid;

                // With no Grid parent the handler leaves early, so selectedone keeps its previous
                // value.
                if (gridParent == null) return;
                foreach (UIElement control in gridParent.Children)
                {
                    selectedone = (Label)sender;
                    if (ReferenceEquals(control, selectedone))
                    {
                        selectedone.Foreground = Brushes.White;
                    }
                }

                // This matches the exact content, without the "Demo__" stripping used by the other
                // enter handler. Only "Date" and "Time" highlight anything.
                switch (selectedone.Content.ToString())
                {
                    case "Date":
                        DateBorder.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                        break;

                    case "Time":
                        TimeBorder.Background = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                        break;
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Clears both the Date and Time borders, whichever one was lit, then sets the sender's
        /// text to blue through the same loop pattern as the enter handler.
        /// </summary>
        private void UIElement_OnMouseLeaveDateTime(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                //reset for date and time on mouse leave
                DependencyObject labelParent = ((Label)sender).Parent;
                // Both borders are reset before the parent check, so they are cleared even when
                // the label has no Grid parent.
                DateBorder.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");
                TimeBorder.Background = (Brush)(new BrushConverter()).ConvertFromString("#ffffff");

                var gridParent = labelParent as Grid;

                if (gridParent != null) foreach (UIElement control in gridParent.Children)
                {
                    selectedone = (Label)sender;

                    if (ReferenceEquals(control, selectedone))
                    {
                        selectedone.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#005691");
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        private void Page_Unloaded_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
