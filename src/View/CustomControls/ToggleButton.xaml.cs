/*
 * Implements a two-state on/off switch that swaps its ON and OFF boxes and label colours whenever
 * the checked state changes. IsChecked and IsToggled both route changes through
 * OnFirstPropertyChanged. That callback copies the new value into IsChecked, shows one box, hides
 * the other, and gives the active label the highlight brush and the inactive one white. Clicking a
 * label forces a state, while clicking the control flips IsChecked and then re-applies box
 * visibility. TextON and TextOFF push their strings straight into the two labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANVETEC.Common.Constant;
using LANVETEC.Helpers;
using LANVETEC.ViewModel;
using Plugin.Connectivity;

namespace LANVETEC.View.CustomControls
{
    /// <summary>
    /// Interaction logic for ToggleButton.xaml
    /// </summary>
    public partial class ToggleButton : UserControl
    {
        /// <summary>
        /// Shared change callback for IsChecked and IsToggled. Convert.ToBoolean turns a null
        /// IsChecked into false, so null renders as OFF. Example: when IsToggled goes from false to
        /// true, the callback assigns IsChecked = true. If IsChecked was false, this re-enters the
        /// callback for IsChecked, whose own assignment sets an equal value and so raises nothing
        /// further. Both passes apply the same ON visuals.
        /// </summary>
        private static void OnFirstPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any failure is swallowed and leaves the visuals as they were, such as d not being a
            // ToggleButton (the as-cast yields null) or a named element being absent.
            try
            {
                ToggleButton t_tbtn = d as ToggleButton;
                t_tbtn.IsChecked = Convert.ToBoolean(e.NewValue);
                if (Convert.ToBoolean(e.NewValue))
                {
                    t_tbtn.boxOFF1.Visibility = Visibility.Hidden;                    
                    t_tbtn.boxON1.Visibility = Visibility.Visible;
                    // The highlight brush is parsed anew on every change; the as-cast gives null
                    // if the converter returns something other than a SolidColorBrush.
                    t_tbtn.lblON1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                    t_tbtn.lblOFF1.Foreground = Brushes.White;                   
                    

                }
                else
                {
                    t_tbtn.boxOFF1.Visibility = Visibility.Visible;
                    t_tbtn.boxON1.Visibility = Visibility.Hidden;
                    t_tbtn.lblOFF1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                    t_tbtn.lblON1.Foreground = Brushes.White;
                }
            }
            catch(Exception)
            {

            }

        }

        public ToggleButton()
        {
            InitializeComponent();
            // Sets label colours from the boxes' initial visibility in the markup, because the
            // IsChecked default of true does not by itself invoke the change callback.
            TextForegroundColor();

        }
        /// <summary>
        /// Derives label colours from whichever box is visible rather than from IsChecked. If both
        /// boxes were visible, the second check runs last and OFF ends up highlighted.
        /// </summary>
        private void TextForegroundColor()
        {
          
            try
            {
                if (boxON1.Visibility == Visibility.Visible)
                {
                    lblON1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                    lblOFF1.Foreground = Brushes.White;
                }

                if (boxOFF1.Visibility == Visibility.Visible)
                {
                    lblOFF1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                    lblON1.Foreground = Brushes.White;
                }
            }
            catch(Exception)
            {

            }
            
        }


        /// <summary>
        /// Registered as TextON; each change is forwarded to the ON label by TextChangedON, and
        /// AffectsRender requests a redraw.
        /// </summary>
        public static readonly DependencyProperty TextOnProperty =
            DependencyProperty.Register("TextON", typeof(string), typeof(ToggleButton),
            new FrameworkPropertyMetadata((string)null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(TextChangedON)));
        public string TextON
        {
            get { return (string)GetValue(TextOnProperty); }
            set { SetValue(TextOnProperty, value); }
        }

        /// <summary>
        /// Registered as TextOFF; each change is forwarded to the OFF label by TextChangedOff.
        /// </summary>
        public static readonly DependencyProperty TextOffProperty =
            DependencyProperty.Register("TextOFF", typeof(string), typeof(ToggleButton),
            new FrameworkPropertyMetadata((string)null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(TextChangedOff)));
        public string TextOFF
        {
            get { return (string)GetValue(TextOffProperty); }
            set { SetValue(TextOffProperty, value); }
        }       



        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Nullable, so a third, indeterminate value can be stored. It defaults to true, but the
        /// callback only runs on later changes, so the default alone leaves the visuals as the
        /// markup set them.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked",
            typeof(bool?),
            typeof(ToggleButton),
            new FrameworkPropertyMetadata(true, OnFirstPropertyChanged)
);

        /// <summary>
        /// Registered under the name IsToggled and read through the IsToggled wrapper. Setting it
        /// pushes its value into IsChecked via the shared callback.
        /// </summary>
        public static DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsToggled",
            typeof(bool),
            typeof(ToggleButton),
            new FrameworkPropertyMetadata(false, OnFirstPropertyChanged)

        );

        public bool IsToggled
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// A null or non-string value clears the ON label, because the as-cast yields null.
        /// </summary>
        private static void TextChangedON(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ToggleButton senderControlOn = (ToggleButton)d;
            // ... Set Label to Button content.
            senderControlOn.lblON1.Content = (e.NewValue as string);
        }
        private static void TextChangedOff(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // Same as the ON handler, but targets the OFF label.
            ToggleButton senderControlOff = (ToggleButton)d;
            // ... Set Label to Button content.
            senderControlOff.lblOFF1.Content = (e.NewValue as string);
        }


        /// <summary>
        /// Applies the same box visibility and label brushes as OnFirstPropertyChanged to the
        /// object given, swallowing any exception.
        /// </summary>
        private static void OnIsCheckedChanged(DependencyObject src, DependencyPropertyChangedEventArgs e)
        {
            try { 

            ToggleButton t_OnOff = src as ToggleButton;
            t_OnOff.IsChecked = Convert.ToBoolean(e.NewValue);
            if (Convert.ToBoolean(e.NewValue))
            {
                t_OnOff.boxOFF1.Visibility = Visibility.Hidden;               
                t_OnOff.boxON1.Visibility = Visibility.Visible;
                t_OnOff.lblON1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                t_OnOff.lblOFF1.Foreground = Brushes.White;
               
            }
            else
            {
                t_OnOff.boxOFF1.Visibility = Visibility.Visible;
                t_OnOff.boxON1.Visibility = Visibility.Hidden;              
                t_OnOff.lblOFF1.Foreground = new BrushConverter().ConvertFromString("#005691") as SolidColorBrush;
                t_OnOff.lblON1.Foreground = Brushes.White;
            }
            }
            catch(Exception)
            {

            }
           
        }

        /// <summary>
        /// Only swaps box visibility and leaves label brushes as they are. A null argument counts
        /// as false and shows the OFF box.
        /// </summary>
        private void EnablingControls(bool? isToggled)
        {
            if (Convert.ToBoolean(isToggled)==true)
            {

                boxOFF1.Visibility = Visibility.Hidden;
                boxON1.Visibility = Visibility.Visible;
            }
            else

            {


                boxOFF1.Visibility = Visibility.Visible;
                boxON1.Visibility = Visibility.Hidden;
            }
      
        }

        /// <summary>
        /// Forces OFF; the IsChecked callback redraws, and assigning false when already false
        /// changes nothing.
        /// </summary>
        private void lblOFF1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsChecked = false;
        }

        /// <summary>
        /// Forces ON through the same IsChecked callback path.
        /// </summary>
        private void On_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsChecked = true;
        }

        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

           
            // Negating a null bool? yields null, so an indeterminate state stays null and
            // EnablingControls then shows the OFF box. For true or false, the IsChecked callback
            // has already redrawn, and EnablingControls re-applies the same visibility.
            IsChecked = !IsChecked;
            EnablingControls(IsChecked);
        }
    }
}
