/*
 * Backs a settings panel whose three option checkboxes and backup-folder label are stored as
 * current-user registry values through the RegistryFunctions helper. The checkbox names double as
 * registry value names, so one array drives loading, saving and the reset-to-default logic.
 * setValuesByRegistry fills the controls from the registry, and on a first run it writes the
 * defaults first. Every handler that changes a setting writes it back at once and then calls
 * setdefaultbutton, which enables the reset button only while something differs from the defaults.
 */
using Reg_Tuner.RegistryFunctions;
using Reg_Tuner.StartupManager.Classes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Reg_Tuner.Settings
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Main window, used for its drive prefix when building the default backup path and for
        /// opening the scheduler.
        /// </summary>
        main main = System.Windows.Application.Current.MainWindow as main;
        RegistryFunctions.RegistryFunctions rop = new RegistryFunctions.RegistryFunctions();
        /// <summary>
        /// Each entry is both an XAML element name resolved with FindName and the registry value
        /// name that stores that box's state as "true" or "false".
        /// </summary>
        string[] checkboxes = { "chUpdateAutomatically", "chStartAtStartup", "chUpdateAutomaticallyWithoutUI" };
        public Settings()
        {
            InitializeComponent();
        }
        public void setValuesByRegistry()
        {
            // Counts how many of the three options already have a stored value; zero means none
            // have been saved before.
            int tem = 0;
            for (int i = 0; i < checkboxes.GetLength(0); i++)
            {
                if(rop.getValueFormCurrentUser(checkboxes[i]) != null)
                    tem++;
            }
            if (tem == 0)
            {
                // First run: every option defaults to on and is written out, so later loads take
                // the else branch.
                for (int i = 0; i < checkboxes.GetLength(0); i++)
                {
                    rop.setValueInCurrentUser(checkboxes[i], "true");
                    (this.FindName(checkboxes[i]) as CheckBox).IsChecked = true;
                }
                rop.setValueInCurrentUser("location", main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner");
                lblLocation.Content = main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner";
                lblLocation.ToolTip = main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner";
                setdefaultbutton();
            }
            else
            {
                for (int i = 0; i < checkboxes.GetLength(0); i++)
                {
                    object value = rop.getValueFormCurrentUser(checkboxes[i]);
                    // Only a stored "true" checks a box; "false" or a missing value leaves the box
                    // in its XAML state.
                    if(value != null)
                        if(value.ToString() == "true")
                            (this.FindName(checkboxes[i]) as CheckBox).IsChecked = true;
                }
                // The stored backup folder is shown, and setdefaultbutton below compares it.
                object location = rop.getValueFormCurrentUser("location");
                if (location != null)
                    lblLocation.Content = lblLocation.ToolTip = location.ToString();
            }
            setdefaultbutton();
        }

        private void setdefaultbutton()
        {
            int tem = 0;
            // Counts differences from the defaults: each box whose IsChecked is exactly false adds
            // one, and an indeterminate (null) box adds nothing.
            for (int i = 0; i < checkboxes.GetLength(0); i++)
            {
                if ((this.FindName(checkboxes[i]) as CheckBox).IsChecked == false)
                    tem++;
            }
            // A label path other than the default also counts. With all boxes checked and the
            // default path, tem stays 0 and the button is dimmed; one unchecked box makes it 1 and
            // the button active.
            if ((string)lblLocation.Content != main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner")
                tem++;
            if (tem == 0)
            {
                btnSetDefault.Opacity = 0.5;
                btnSetDefault.IsEnabled = false;
            }
            else
            {
                btnSetDefault.Opacity = 1;
                btnSetDefault.IsEnabled = true;
            }
        }

        private void btnSetDefault_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Restores the same defaults as the first-run branch and writes them to the registry.
            for (int i = 0; i < checkboxes.GetLength(0); i++)
            {
                rop.setValueInCurrentUser(checkboxes[i], "true");
                (this.FindName(checkboxes[i]) as CheckBox).IsChecked = true;
            }
            rop.setValueInCurrentUser("location", main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner");
            lblLocation.Content = main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner";
            lblLocation.ToolTip = main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner";
            setdefaultbutton();
        }

        private void checkbox_Checked1(object sender, RoutedEventArgs e)
        {
            rop.setValueInCurrentUser((sender as CheckBox).Name, "true");
            RegistryWorks regonstart = new RegistryWorks();            
            // Besides saving the flag, adds a "Reg-Tuner" entry under the Run key pointing at the
            // executable beside this assembly.
            regonstart.addinstartup(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "",
                    "Reg-Tuner", AppDomain.CurrentDomain.BaseDirectory + "Reg-Tuner.exe");
            setdefaultbutton();
        }

        private void checkbox_UnChecked1(object sender, RoutedEventArgs e)
        {
            rop.setValueInCurrentUser((sender as CheckBox).Name, "false");
            RegistryWorks regonstart = new RegistryWorks();           
            // Removes that same Run-key entry when the box is cleared.
            regonstart.removeFromstartup(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "",
                    "Reg-Tuner", AppDomain.CurrentDomain.BaseDirectory + "Reg-Tuner.exe");
            setdefaultbutton();
        }
        private void checkbox_Checked(object sender, RoutedEventArgs e)
        {
            rop.setValueInCurrentUser((sender as CheckBox).Name, "true");
            setdefaultbutton();
        }

        private void checkbox_UnChecked(object sender, RoutedEventArgs e)
        {
            rop.setValueInCurrentUser((sender as CheckBox).Name, "false");
            setdefaultbutton();
        }

        private void btnbrowse_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            // Preselects the stored folder when it is non-empty, otherwise the default Desktop
            // folder.
            object drive = rop.getValueFormCurrentUser("location");
            if (drive != null && drive.ToString() != "")
                fbd.SelectedPath = drive.ToString();
            else
                fbd.SelectedPath = main.uniquemainedrive + @"Users\" + Environment.UserName + @"\Desktop\Reg-Tuner";
            fbd.ShowNewFolderButton = false;
            fbd.Description = "Select folder for registry backup.";
            // The dialog result is not checked, so whatever SelectedPath holds afterwards,
            // including the preselected path, is stored.
            fbd.ShowDialog();
            if (fbd.SelectedPath != "")
            {
                rop.setValueInCurrentUser("location", fbd.SelectedPath);
                lblLocation.Content = fbd.SelectedPath;
                lblLocation.ToolTip = fbd.SelectedPath;
            }
            fbd.Dispose();
            setdefaultbutton();
        }

        private void btnSetScheduler_MouseUp(object sender, MouseButtonEventArgs e)
        {
            main.openRegTunerScheduler();
        }
    }
}
