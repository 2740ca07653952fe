/*
 * Reads a mode word from the command line, restarts itself elevated through the "runas" verb when
 * not running as administrator, and opens a window chosen by that word: "Run" opens the main
 * window and starts a full scan, power words such as "Shutdown" or "Lock" show an alert dialog,
 * and anything else opens the main window. For "afterupdate", a background worker sends update
 * info, removes the updater leftovers at the system drive root and then reports success over the
 * main window.
 */
namespace Reg_Tuner
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.IO;
    using Reg_Tuner.Alert;
    using Reg_Tuner.Register;
    using Microsoft.Win32.TaskScheduler;
    using Microsoft.Win32;
    using System.ComponentModel;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// With no extra arguments this ends up as the executable's own file name, which matches no
        /// mode, so the main window opens.
        /// </summary>
        string taskNameStart = "";
        BackgroundWorker bgw = null;
        main mw;
        /// <summary>
        /// Root of the system drive including its trailing separator, such as "C:\", so names can
        /// be appended directly.
        /// </summary>
        string uniquemainedriveForApp = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
        public App()
        {
            try
            {
                string[] commandLineArgs = Environment.GetCommandLineArgs();
                // Each pass overwrites the value, so only the last argument counts, cut to the
                // text after its last backslash: "...\Reg-Tuner.exe Run" gives "Run".
                foreach (string val in commandLineArgs)
                {
                    var arr = val.Split('\\');
                    taskNameStart = arr[arr.Length - 1];
                }

                if (!IsAdministrator())
                {
                    // Restart program and run as admin
                    var exeName = Process.GetCurrentProcess().MainModule.FileName;
                    // The word is quoted so the elevated instance gets it back as one argument,
                    // keeping "Logg Off" intact.
                    ProcessStartInfo startInfo = new ProcessStartInfo(exeName, "\"" + taskNameStart + "\"");
                    startInfo.Verb = "runas";
                    Process.Start(startInfo);
                    Application.Current.Shutdown();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure here, including a declined elevation prompt, ends the process with
                // exit code 0.
                Environment.Exit(0);
            }
        }

        static bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Any exception reaching the UI dispatcher ends the process with exit code 0.
            Environment.Exit(0);
            e.Handled = true;
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                if (taskNameStart == "Run")
                {
                    mw = new main();
                    mw.ucResultReg.startFullScan();
                    mw.Show();
                }
                else if (taskNameStart == "Shutdown" || taskNameStart == "Restart" || taskNameStart == "Logg Off" || taskNameStart == "Hibernate" || taskNameStart == "Lock" || taskNameStart=="Sleep")
                {
                    // The main window is not created in this branch, so mw stays null; ShowDialog
                    // blocks until the alert closes.
                    Alert.Alert x = new Alert.Alert(taskNameStart);
                    x.ShowDialog();
                }
                else
                {
                    mw = new main();
                    mw.Show();
                }

                // Runs for every mode but acts only on "afterupdate", which goes through the last
                // branch, so mw exists when the completion message uses it as owner.
                funafterupdateproc();
            }
            catch (Exception ex)
            {

            }
        }

        private void Application_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }
        
        private void funafterupdateproc()
        {
            if (taskNameStart == "afterupdate")
            {
                bgw = new BackgroundWorker();
                bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bgw_RunWorkerCompleted);
                if (!bgw.IsBusy) bgw.RunWorkerAsync();
            }
        }
        
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        { 
            // Shown even when the update work failed, because Bgw_DoWork swallows its exceptions.
            MessageBox.Show(this.mw,"Updated Successfully");
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var regTuner = new Reg_Tuner.Register.Registration.registrationWorker();
                regTuner.sendUpdateInfo(2.5, getMac(), 2);
                                
                // Files go first and subfolders are deleted recursively, so the final
                // non-recursive Directory.Delete meets an empty folder.
                if (Directory.Exists(uniquemainedriveForApp + "UpdaterU"))
                {
                    System.IO.DirectoryInfo di = new DirectoryInfo(uniquemainedriveForApp + "UpdaterU");
                    foreach (FileInfo file in di.GetFiles())
                    {
                        file.Delete();
                    }
                    foreach (DirectoryInfo subDirectory in di.GetDirectories())
                    {
                        subDirectory.Delete(true);
                    }
                    Directory.Delete(uniquemainedriveForApp + "UpdaterU");
                }


                if (File.Exists(uniquemainedriveForApp + @"Reg-Tuner.exe"))
                {
                    File.Delete(uniquemainedriveForApp + @"Reg-Tuner.exe");
                }
            }
            catch (Exception ex) { }
            
        }
        private string getMac()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            
            string umacAddress = string.Empty;
            // Once umacAddress is non-empty, later adapters are skipped; an adapter with no
            // physical address leaves it empty, so the next adapter is tried.
            foreach (NetworkInterface adapter in nics)
            {
                if (umacAddress == string.Empty)// only return MAC Address from first card  
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    umacAddress = adapter.GetPhysicalAddress().ToString();                   
                }
            }
            return umacAddress;
        }
    }
}
