/*
 * Lets the user pick which registry scan categories to include, and starts a scan only when at
 * least one is ticked. Each checkbox's state is saved as a "true" or "false" string under the
 * current user's settings key, using the checkbox's name as the value name. The constructor loads
 * those states. On first run, when the settings key does not exist yet, it ticks and saves every
 * box instead. The check and uncheck handlers write each change back. The image click toggles all
 * boxes at once. The scan itself runs on the main window's result control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Reg_Tuner.RegistryFunctions;

namespace Reg_Tuner.RegOptimizer
{
    /// <summary>
    /// Interaction logic for RegOptimizer.xaml
    /// </summary>
    public partial class RegOptimizer : UserControl
    {
        /// <summary>
        /// Settings store; each of its methods used here opens and closes its own registry key per
        /// call.
        /// </summary>
        RegistryFunctions.RegistryFunctions rop = new RegistryFunctions.RegistryFunctions();

        #region Instance Initialization
        /// <summary>
        /// Each entry must match a checkbox's x:Name in the XAML, because it is used both for
        /// FindName lookups and as the registry value name for that box's saved state.
        /// </summary>
        string[] checkboxes = { "chMissingSD", "chUnusedFE", "chActiveXCI", "chTypeL", "chApplication", "chFonts", "chApplicationP",
        "chHelpF","chInstaller","chObsloteS","chRunAS","chStartMO","chMUIC","chSoundE","chWindowsS"};

        /// <summary>
        /// Resolved once, at construction, through an as-cast of the application's main window.
        /// </summary>
        main main = Application.Current.MainWindow as main;
        #endregion

        #region Constructor
        public RegOptimizer()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since FindName only finds elements that
            // initialization has created.
            setValuesByRegistry();
        }
        #endregion

        #region Button Events
        private void btnStartScan_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // IsChecked is a nullable bool, so only a definite true is counted; false and the
            // indeterminate null are not.
            int check = 0;
            for (int i = 0; i < checkboxes.GetLength(0); i++)
            {
                CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                if (checkbox.IsChecked == true)
                    check++;
            }
            if (check > 0)
            {
                main.ucResultReg.startCustomeScan();
            }
            else
            {
                MessageBox.Show("Please atleast select one category to scan.");
            }
        }
        #endregion

        /// <summary>
        /// When the settings key is missing, every box is ticked and saved as "true", which also
        /// creates the key, so later runs take the else branch. Otherwise a box is ticked only if
        /// its stored string is exactly "true". A box with a missing or any other value keeps the
        /// state set in XAML.
        /// </summary>
        private void setValuesByRegistry()
        {
            if (rop.isFirst())
            {
                for (int i = 0; i < checkboxes.GetLength(0); i++)
                {
                    rop.setValueInCurrentUser(checkboxes[i], "true");
                    CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                    checkbox.IsChecked = true;
                }
            }
            else
            {
                for (int i = 0; i < checkboxes.GetLength(0); i++)
                {
                    // Null when either the settings key or this value name does not exist.
                    object sd = rop.getValueFormCurrentUser(checkboxes[i]);

                    if (sd != null && sd.ToString() == "true")
                    {
                        CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                        checkbox.IsChecked = true;
                    }
                }
            }
        }

        private void checkedfunction(object sender, RoutedEventArgs e)
        {
            // The sender's Name becomes the value name, matching the entries that
            // setValuesByRegistry reads back.
            rop.setValueInCurrentUser(((CheckBox)sender).Name, "true");
        }

        private void uncheckedfunction(object sender, RoutedEventArgs e)
        {
            rop.setValueInCurrentUser(((CheckBox)sender).Name, "false");
        }

        /// <summary>
        /// Toggles all boxes. If any box is ticked, all are cleared, and only when none is ticked
        /// are all ticked. For example, with 3 of 15 ticked, all 15 become unticked, and a second
        /// click ticks all 15.
        /// </summary>
        private void imgRegOptimizer_MouseUp(object sender, MouseButtonEventArgs e)
        {
            int check = 0;
            for (int i = 0; i < checkboxes.Length; i++)
            {
                CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                if (checkbox.IsChecked == true)
                {
                    check++;
                }
            }
            if (check > 0)
            {
                for (int i = 0; i < checkboxes.Length; i++)
                {
                    CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                    checkbox.IsChecked = false;
                }
            }
            else
            {
                for (int i = 0; i < checkboxes.Length; i++)
                {
                    CheckBox checkbox = (CheckBox)FindName(checkboxes[i]);
                    checkbox.IsChecked = true;
                }
            }
        }
    }
}
