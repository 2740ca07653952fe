/*
 * Main window code-behind for a registry tool. On load it reads window styles and saved per-user
 * settings, fills the dashboard from stored scan figures, and initialises the embedded user
 * controls. It then starts a BackgroundWorker that collects the MAC address, OS name, RAM and
 * processor. When that worker completes, the UI thread shows these values and starts a one-second
 * DispatcherTimer. Each tick stops the timer and runs a second worker that asks a
 * registrationWorker for update status and support contact JSON; the completion handler acts on
 * the update code, re-arms the timer for 30 minutes only when no update was reported, and fills
 * the support fields. Navigation hides every grid in rightGrids and shows one, while
 * leftButtonsAnimation restyles the sidebar to mark the chosen entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Reg_Tuner.RegistryFunctions;
using System.IO;
using System.Globalization;
using Reg_Tuner.Register.Registration;
using System.Windows.Threading;
using Reg_Tuner.Progressbar;
using Reg_Tuner.RegCleaner;
using Reg_Tuner.Scheduler;
using Reg_Tuner.Settings;
using Reg_Tuner.ShutdownScheduler;
using Reg_Tuner.StartupManager;
using Reg_Tuner.SysInfo;
using Reg_Tuner.Updater;
using Reg_Tuner.Support;
using Reg_Tuner.RegOptimizer;
using Reg_Tuner.RegScannerCleaner;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;

namespace Reg_Tuner
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 

    public partial class main : Window
    {
        /// <summary>
        /// bwm collects system details once at load; bwte is replaced with a new worker on every
        /// timer tick, so the field holds only the latest update check.
        /// </summary>
        private BackgroundWorker bwm, bwte;
        /// <summary>
        /// Shared by startTime, the tick handler and bwte_RunWorkerCompleted. startTime replaces it
        /// with a new timer on each call, which is why both handlers stop the current timer before
        /// another is made.
        /// </summary>
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Filled from window resources in Window_Loaded. leftButtonsAnimation and
        /// leftButtonsUnsetAll assign these, so calling them before the load handler runs would
        /// assign null styles.
        /// </summary>
        private Style styleHeadSupport, styleHeadSettings, styleHeadSupportWithOutOver, styleHeadSettingsWithOutOver, styleTabButtonWithOver, styleTabButtonWithOutOver;
        /// <summary>
        /// Names of the content grids that showGrid hides before showing one; a grid missing from
        /// this list would stay visible next to the chosen one.
        /// </summary>
        string[] rightGrids = { "gridDashbord", "gridRegOp", "gridResultReg", "gridProgressReg", "gridSupport", "gridSettings", "gridRegister", "griRegCleaner", "gridUpdate", "gridSysinfo", "gridSchedule", "gridShutScheduler", "gridStartupManager" };
        /// <summary>
        /// Names of the sidebar Buttons that get restyled. Each must name a Button in the XAML, or
        /// the "as" cast yields null and the style assignment throws.
        /// </summary>
        string[] leftButtons = { "imgDashBr", "imgRegOp", "imgRegCl", "imgReg", "imgSysteminfo", "imgSch", "imgStartupManager" };
        /// <summary>
        /// Written by bwm_DoWork on the worker thread. macId is later passed to the update check,
        /// which only starts after bwm completes, so it is filled by then unless getMac threw and
        /// left it empty.
        /// </summary>
        public string macId = "", operationSystem = "", ram = "";
        private String processor = "";
        private String version = "";
        RegistryFunctions.RegistryFunctions ro = new RegistryFunctions.RegistryFunctions();
        /// <summary>
        /// Update code from the last check: 0 re-arms the 30-minute timer, 1 opens the updater in
        /// alert mode, and 2 takes the settings-driven path. Any other value does nothing and also
        /// stops further checks.
        /// </summary>
        int getupdateinfo = 0;
        /// <summary>
        /// The server's JSON with the support phone number and e-mail, or null when it could not be
        /// reached.
        /// </summary>
        string tollFreeEmail = null;
        /// <summary>
        /// Root of the drive that holds the system folder, for example "C:\" when the system folder
        /// is C:\Windows\system32.
        /// </summary>
        public string uniquemainedrive = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
        /// <summary>
        /// Shows the dashboard as the start page. A failure while loading the XAML is shown in a
        /// message box and logged rather than thrown.
        /// </summary>
        public main()
        {
            try
            {
                InitializeComponent();
                showGrid("gridDashbord");
                // Formatted with the current culture, so the label reads "V 2.5", or "V 2,5" where
                // the decimal separator is a comma; the same 2.5 is sent to getNewUpdates.
                softwareversion.Content = "V " + 2.5.ToString("0.0");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                createLog(ex.Message);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                


                // Styles are looked up before leftButtonsAnimation uses them. FindResource throws
                // on a missing key, and the catch below then skips every later step of loading.
                styleHeadSupport = this.FindResource("imgsupportheadstyle") as Style;
                styleHeadSupportWithOutOver = this.FindResource("imgsupportheadstyleHover") as Style;
                styleHeadSettings = this.FindResource("imgsettingsheadstyle") as Style;
                styleHeadSettingsWithOutOver = this.FindResource("imgsettingsheadstyleHover") as Style;
                styleTabButtonWithOver = this.FindResource("TabButtonStyleWithOver") as Style;
                styleTabButtonWithOutOver = this.FindResource("TabButtonStyleWithOutOver") as Style;
                leftButtonsAnimation("imgDashBr");
                // Scan-mode radios and the dashboard are restored from saved values before the
                // user controls load their own state.
                setdefaultfullcustom();
                setdashboardstatus();
                ucRegister.registerstartupfunction();
                ucSettings.setValuesByRegistry();
                ucUpdater.setlocalvaluesbymain();
                ucStartupManager.loadforstartupmanager();
                // Started last, so the background check begins only once the controls are filled.
                // If any earlier step throws, this call is skipped and no update polling happens
                // in this session.
                functiononload();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        private void functiononload()
        {
            try
            {
                bwm = new BackgroundWorker();
                bwm.DoWork += new DoWorkEventHandler(bwm_DoWork);
                bwm.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwm_RunWorkerCompleted);
                // Both handlers are attached before RunWorkerAsync, so the completion handler is
                // never missed.
                bwm.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        //############# start of background checking ##################################
        private void bwm_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so the system-info labels can be set here. Any value the
            // worker did not reach, because an earlier step threw, is still an empty string.
            try
            {
                ucSysinfo.lblProcessor.Content = processor;
                ucSysinfo.lblOS.Content = operationSystem;
                ucSysinfo.lblRam.Content = ram;
                // First update and support check one second after the system details are shown.
                startTime(0, 1);
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        private void bwm_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // These steps run in sequence; an exception in one leaves that field and all later
                // ones at their empty starting values.
                macId = getMac();
                operationSystem = funos();
                ram = funram();
                processor = getProcessor();
                version = Environment.OSVersion.ServicePack.ToString();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        //timer for start background check every 30 minits
        private void startTime(int min, int sec)
        {
            // Creates a new timer on each call with an interval of min minutes and sec seconds.
            // The tick handler stops it, so it fires once per call: (0, 1) after one second, (30,
            // 0) after thirty minutes.
            try
            {
                dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, min, sec);
                dispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so the same timer cannot tick again while the check is running.
            if (dispatcherTimer != null) dispatcherTimer.Stop();
            setTollEmail();
        }
        private void setTollEmail()
        {
            try
            {
                // The registration calls run off the UI thread. Their results go into
                // getupdateinfo and tollFreeEmail, which the completion handler reads.
                bwte = new BackgroundWorker();
                bwte.DoWork += new DoWorkEventHandler(bwte_DoWork);
                bwte.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwte_RunWorkerCompleted);
                bwte.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        private void bwte_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Code 1 opens the updater in alert mode without reading any settings; code 2
                // chooses between a hidden update, the opened updater and a question to the user.
                if (getupdateinfo == 1)
                    ucUpdater.startupdateprocess("alert");
                else if (getupdateinfo == 2)
                {
                    // The settings values are compared with the exact lowercase "true" that
                    // checkedfunction writes. Both flags give a hidden update; only the first
                    // opens the updater. A value never stored counts as not "true", so the user
                    // is asked.
                    if (ro.getValueFormCurrentUser("chUpdateAutomatically")?.ToString() == "true" && ro.getValueFormCurrentUser("chUpdateAutomaticallyWithoutUI")?.ToString() == "true")
                        ucUpdater.startupdateprocess("hiddenupdate");
                    else if (ro.getValueFormCurrentUser("chUpdateAutomatically")?.ToString() == "true")
                        ucUpdater.startupdateprocess("openupdate");
                    else
                    {
                        // This is the Windows Forms message box. Only Yes opens the updater;
                        // because the timer is not re-armed for code 2, No means no further check
                        // in this session.
                        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("An update package is available, do you want to download it", "Reg-Tuner", System.Windows.Forms.MessageBoxButtons.YesNo);
                        if (result == System.Windows.Forms.DialogResult.Yes)
                            ucUpdater.startupdateprocess("openupdate");
                    }
                }
                // The tick already stopped this timer; stopping it again here is harmless.
                if (dispatcherTimer != null) dispatcherTimer.Stop();
                // Only code 0 schedules another check, 30 minutes later. Once an update is
                // reported, or an unknown code comes back, polling ends for the session.
                if (getupdateinfo == 0)
                    startTime(30, 0);
                if (tollFreeEmail != null)
                {
                    // Runs after the timer decision, so a parse failure does not stop polling.
                    // Both "tollfree" and "email" keys must be present; otherwise the indexer
                    // throws, the catch logs it, and the support fields keep their previous text.
                    Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(tollFreeEmail);
                    ucSupport.txtbCall.Text = values["tollfree"];
                    ucSupport.txtbEmail.Text = values["email"];
                }

            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }
        private void bwte_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                registrationWorker myRegistration = new registrationWorker();
                // If this call throws, getupdateinfo keeps its previous value, which starts as 0,
                // so the completion handler re-arms the timer.
                getupdateinfo = myRegistration.getNewUpdates(2.5, macId, 2);
                tollFreeEmail = myRegistration.getTollFreeNumberEmail();
            }
            catch (Exception ex)
            {
                createLog(ex.Message);
            }
            
        }

        //############# end of backgrouod checking #####################################

        //############# start of system Stutus #######################################
        //Get the mac address of the nic

        String getMac()
        {
            // Takes the first interface, in GetAllNetworkInterfaces order, whose physical address
            // string is not empty; later interfaces are still looped over but ignored. The text is
            // hex digits without separators, and it is empty if no interface has an address.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            string macAddress = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                if (macAddress == string.Empty)// only return MAC Address from first card 
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    macAddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            return macAddress;
        }
        //This Will get the current installd Operating system name
        string funos()
        {
            string OSName = string.Empty;
            
            // Returns the Caption of the first Win32_OperatingSystem instance, or an empty string
            // if the query returns none.
            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
            
            foreach (ManagementObject os in searcher.Get())
            {
                // A null Caption makes ToString throw; bwm_DoWork catches and logs it.
                OSName = os["Caption"].ToString();
                break;
            }
            return OSName;
        }
        //Get the total Ram
        string funram()
        {
            ComputerInfo objComputer = new ComputerInfo();
            // TotalPhysicalMemory is a ulong, so the two divisions are integer divisions and
            // truncate to whole MiB before the conversion to decimal. For example, 17,079,771,136
            // bytes gives 16288, then 15.90625, shown as "15.91 GB"; exactly 8 GiB gives "8 GB".
            decimal OSRam = objComputer.TotalPhysicalMemory / 1024 / 1024;
            OSRam = (OSRam / 1024);
            // Math.Round on a decimal rounds midpoints to even, and the number text follows the
            // current culture's decimal separator.
            string ram = Math.Round(OSRam, 2) + " GB";
            return ram;
        }
        //Get the processor info
        private String getProcessor()
        {
            string Processor = "";
            
            // Loops over every Win32_Processor instance and keeps the trimmed name of the last
            // one, so a two-socket machine shows the second socket's name; the result is empty if
            // there are none.
            var mc = new ManagementClass("Win32_Processor");
            var moc = mc.GetInstances();

            foreach (var item in moc)
            {
                // Convert.ToString turns a null Name into an empty string, so Trim does not throw
                // here.
                Processor = Convert.ToString(item.Properties["Name"].Value);
                Processor = Processor.Trim();
            }
            return Processor;
        }

        
        //############# end of system Stutus #######################################


        private void mover_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Lets the user drag the borderless window, but only with the left button held.
                DragMove();
            }
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the process at once with exit code 0. Window closing events are not raised, and
            // any running worker or update is cut off.
            Environment.Exit(0);
        }

        private void minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void other_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            popup.Visibility = Visibility.Visible;
            popup.IsOpen = true;
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Each menu and social handler opens a fixed web page through the shell, which hands
            // it to the default browser; they differ only in the action value of the query.
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Headerhealp&software=Reg-Tuner");
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=homepage&software=Reg-Tuner");
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Headerdownload&software=Reg-Tuner");
        }

        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Headercontactus&software=Reg-Tuner");
        }

        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Feedback&software=Reg-Tuner");
        }

        private void imgsupporthead_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The header icons use the same highlight routine as the sidebar; leftButtonsAnimation
            // treats these two names as Images.
            leftButtonsAnimation("imgsupporthead");
            showGrid("gridSupport");
        }

        private void imgsettingshead_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftButtonsAnimation("imgsettingshead");
            showGrid("gridSettings");
        }

        private void showGrid(string name)
        {
            // Uses Hidden rather than Collapsed, so the hidden grids still take part in layout. A
            // name that is not a Grid in the window's name scope makes the cast null and throws,
            // and this method has no catch of its own.
            for (int i = 0; i < rightGrids.GetLength(0); i++)
            {
                (FindName(rightGrids[i]) as Grid).Visibility = Visibility.Hidden;
            }
            (FindName(name) as Grid).Visibility = Visibility.Visible;
        }
        public void showResult()
        {
            // The results page has no sidebar entry, so every highlight is cleared; the window is
            // also restored if it was minimized.
            leftButtonsUnsetAll();
            showGrid("gridResultReg");
            WindowState = WindowState.Normal;
        }
        public void showProgressbar()
        {
            // Changes only the visible grid; the sidebar highlight stays as it was.
            showGrid("gridProgressReg");
        }
        public void showupdate()
        {
            showGrid("gridUpdate");
        }
        public void openRegisterGrid()
        {
            // Same result as clicking the Register sidebar entry.
            leftButtonsAnimation("imgReg");
            showGrid("gridRegister");
        }
        public void openRegTunerScheduler()
        {
            // No sidebar entry leads here, because imgSch opens gridShutScheduler, so the
            // highlight is left unchanged.
            showGrid("gridSchedule");
        }
        public void opensettingsfromregscheduler()
        {
            // Same result as clicking the settings header icon.
            leftButtonsAnimation("imgsettingshead");
            showGrid("gridSettings");
        }
        /// <summary>
        /// Resets both header icons and every sidebar button to their normal styles, then gives the
        /// "WithOutOver" style to lbl alone. lbl must be one of the two header Image names or a
        /// Button name; anything else throws.
        /// </summary>
        private void leftButtonsAnimation(String lbl)
        {
            (FindName("imgsupporthead") as Image).Style = styleHeadSupport;
            (FindName("imgsettingshead") as Image).Style = styleHeadSettings;

            // Every button is reset first, so only the chosen one ends up highlighted.
            for (int i = 0; i < leftButtons.GetLength(0); i++)//this function is use for set highlighted the perticuler buton
                (FindName(leftButtons[i]) as Button).Style = styleTabButtonWithOver;
            if (lbl == "imgsupporthead")
                (FindName(lbl) as Image).Style = styleHeadSupportWithOutOver;
            else if (lbl == "imgsettingshead")
                (FindName(lbl) as Image).Style = styleHeadSettingsWithOutOver;
            else
                (FindName(lbl) as Button).Style = styleTabButtonWithOutOver;
        }
        private void leftButtonsUnsetAll()
        {
            (FindName("imgsupporthead") as Image).Style = styleHeadSupport;
            (FindName("imgsettingshead") as Image).Style = styleHeadSettings;
            // The same reset as leftButtonsAnimation, with nothing highlighted afterwards.
            for (int i = 0; i < leftButtons.GetLength(0); i++)//this function is use for set highlighted the perticuler buton
                (FindName(leftButtons[i]) as Button).Style = styleTabButtonWithOver;
        }
        private void btnQuickscan_Click(object sender, RoutedEventArgs e)
        {
            // The quick scan itself runs in the results control.
            ucResultReg.startQuickScan();
        }

        #region Sidebar Navigation
        private void imgDashBr_MouseUp(object sender, RoutedEventArgs e)
        {
            // Each sidebar handler pairs the highlight with its grid. Two names differ: imgRegCl
            // opens griRegCleaner and imgSch opens gridShutScheduler.
            leftButtonsAnimation("imgDashBr");
            showGrid("gridDashbord");
        }

        private void imgRegOp_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgRegOp");
            showGrid("gridRegOp");
        }

        private void imgRegCl_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgRegCl");
            showGrid("griRegCleaner");
        }

        private void imgReg_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgReg");
            showGrid("gridRegister");
        }

        private void imgSysteminfo_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgSysteminfo");
            showGrid("gridSysinfo");
        }

        private void imgSch_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgSch");
            showGrid("gridShutScheduler");
        }

        private void imgStartupManager_MouseUp(object sender, RoutedEventArgs e)
        {
            leftButtonsAnimation("imgStartupManager");
            showGrid("gridStartupManager");
            // The startup list is reloaded each time this page opens, as well as once during
            // window load.
            ucStartupManager.loadforstartupmanager();
        }
        #endregion

        private void btnStartScan_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so a null (indeterminate) state counts as unchecked and starts
            // a full scan.
            if (rdCus.IsChecked == true)
            {
                leftButtonsAnimation("imgRegOp");
                showGrid("gridRegOp");
            }
            else
            {
                ucResultReg.startFullScan();
            }
        }
        /// <summary>
        /// Only the exact strings "true" and "false" change a radio; a missing or other value keeps
        /// the state set in XAML. rdFull is applied before rdCus.
        /// </summary>
        private void setdefaultfullcustom()//this function is use for set default value of settings of Full scan and Custom scan
        {
            String[] yesNo = { "rdFull", "rdCus" };
            for (int i = 0; i < yesNo.GetLength(0); i++)
            {
                Object x = ro.getValueFormCurrentUser(yesNo[i]);
                if (x != null && x.ToString() == "true")
                    (FindName(yesNo[i]) as RadioButton).IsChecked = true;
                else if (x != null && x.ToString() == "false")
                    (FindName(yesNo[i]) as RadioButton).IsChecked = false;
            }
        }
        private void brDiskStatusDhashboard_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the dashboard status border opens the results page.
            showResult();
        }
        private void waringImag_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the register page first, then hands control to the register control's
            // buykeyafterscanning.
            openRegisterGrid();
            ucRegister.buykeyafterscanning();
        }
        private void checkedfunction(object sender, RoutedEventArgs e)//this function is use for set yes in sttings file
        {
            // The setting is stored under the sender's Name, so each saved key matches the
            // control's XAML name, and setdefaultfullcustom reads it back by that name. A sender
            // that is not a RadioButton makes the cast null and throws.
            ro.setValueInCurrentUser((sender as RadioButton).Name, "true");
        }
        private void uncheckedfunction(object sender, RoutedEventArgs e)//this function is use for set no in sttings file
        {
            // A stored "true" becomes "false" only when the Unchecked event fires.
            ro.setValueInCurrentUser((sender as RadioButton).Name, "false");
        }
        private void facebook_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=facebook&software=Reg-Tuner");
        }

        private void btnLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=homepage&software=Reg-Tuner");
        }

        private void google_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=googlePlus&software=Reg-Tuner");
        }

        private void twitter_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=twitter&software=Reg-Tuner");
        }
        /// <summary>
        /// Appends a timestamped line to Log.txt in the application base folder, creating the file
        /// if it is absent. Every exception, such as a lack of write access, is swallowed, so
        /// logging never throws back into the catch blocks that call it.
        /// </summary>
        public static void createLog(string message)
        {
            try
            {
                string logPath = AppDomain.CurrentDomain.BaseDirectory + @"\Log.txt";
                if (!File.Exists(logPath))
                {
                    // Create a file to write to. 
                    using (StreamWriter sw = File.CreateText(logPath))
                    {
                        // WriteLine after an added NewLine leaves a blank line after each entry;
                        // the timestamp uses the current culture's format.
                        sw.WriteLine(DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                    }
                }
                else
                {
                    StreamWriter sr1 = File.AppendText(logPath);
                    sr1.WriteLine(DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                    sr1.Close();
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Fills the dashboard panel and the settings location label from saved per-user values.
        /// </summary>
        private void setdashboardstatus()//this function is use for set status of system in dash board
        {
            try
            {
                Object lastScan = ro.getValueFormCurrentUser("lastScan");
                Object noofscanfile = ro.getValueFormCurrentUser("noofscanfile");
                Object noofdeletedfile = ro.getValueFormCurrentUser("noofdeletedfile");
                Object scanType = ro.getValueFormCurrentUser("scanType");
                Object location = ro.getValueFormCurrentUser("location");
                // Default text; it is replaced only when the saved scan is from today.
                ucResultReg.lblnoIssue.Content = "Scan To Get List Of Issues";
                // Both values must be present, and lastScan must parse as either dd/MM/yyyy or
                // dd-MM-yyyy. The next test then requires an exact match with today in slash form.
                if (lastScan != null && noofscanfile != null && ((DateTime.TryParseExact(lastScan.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _) || DateTime.TryParseExact(lastScan.ToString(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))))
                {
                    // Both sides use the invariant culture, so "/" stays a slash whatever the
                    // current culture's date separator is.
                    if (lastScan.ToString() == DateTime.Now.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture))
                    {
                        // Looked up only on this path. A missing key throws, the catch logs it,
                        // and the dashboard stays partly updated.
                        Style styleRed = this.FindResource("imgstylered") as Style;
                        Style styleGreen = this.FindResource("imgstylegreen") as Style;
                        Style styleBrRed = this.FindResource("styleBrDashR") as Style;
                        Style styleBrGreen = this.FindResource("styleBrDashG") as Style;
                        Style styleBrDashY = this.FindResource("styleBrDashY") as Style;

                        // The count must be a non-negative integer. "12" passes; "-3" or "abc"
                        // goes to the else branch, which shows zero issues.
                        if (Int32.TryParse(noofscanfile.ToString(), out _) && !(Convert.ToInt32(noofscanfile.ToString()) < 0))
                        {
                            // If noofdeletedfile is missing or not a number, the cleaned count is
                            // taken as 0.
                            int scf = Convert.ToInt32(noofscanfile.ToString()), cf = 0;
                            if (noofdeletedfile != null && Int32.TryParse(noofdeletedfile.ToString(), out _))
                                cf = Convert.ToInt32(noofdeletedfile.ToString());
                            // For example, 12 found and 12 cleaned gives the secured state with a
                            // result of "0", and 12 found with 5 cleaned gives "Fix Now" and "7".
                            // 3 found with 5 cleaned matches neither branch, so the styles keep
                            // their earlier values and the result shows "-2".
                            if (scf == cf)
                            {
                                imgMoniter.Style = styleGreen;
                                lblDiskStatusDhashboard.Content = "No Issue";
                                lblDiskStatusDhashboard.Foreground = Brushes.White;
                                brDiskStatusDhashboard.Style = styleBrGreen;
                                ucResultReg.lblnoIssue.Content = "No Issue Found";
                                lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                                lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                                lbldashstatus.Content = "System is secured.";
                                lbldashstatus.Foreground = Brushes.Black;
                                brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                            }
                            else if (scf > cf)
                            {
                                imgMoniter.Style = styleRed;
                                lblDiskStatusDhashboard.Content = "Fix Now";
                                lblDiskStatusDhashboard.Foreground = Brushes.White;
                                brDiskStatusDhashboard.Style = styleBrRed;
                                lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                                lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                                lbldashstatus.Content = "System is at risk.";
                                lbldashstatus.Foreground = Brushes.White;
                                brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                            }
                            // The counts are written in all three cases.
                            lblissuefoundDhaschboard.Content = scf.ToString();
                            lblcleanedfilesDhaschboard.Content = cf.ToString();
                            lblResultDhaschboard.Content = (scf - cf).ToString();
                        }
                        else
                        {
                            // Secured state with "0" issues; "----" fills the two figures, because
                            // no valid scan count exists.
                            imgMoniter.Style = styleGreen;
                            lblDiskStatusDhashboard.Content = "No Issue";
                            ucResultReg.lblnoIssue.Content = "No Issue Found";
                            lblDiskStatusDhashboard.Foreground = Brushes.White;
                            brDiskStatusDhashboard.Style = styleBrGreen;
                            lblissuefoundDhaschboard.Content = "0";
                            lblcleanedfilesDhaschboard.Content = "----";
                            lblResultDhaschboard.Content = "----";
                            lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                            lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                            lbldashstatus.Content = "System is secured.";
                            lbldashstatus.Foreground = Brushes.Black;
                            brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        }
                        lblLastScanDhaschboard.Content = lastScan.ToString();
                        lblLastScanDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        if (scanType != null)
                        {
                            lblScanTypeDhaschboard.Content = scanType.ToString();
                            // Only "Full Scan" gets the highlight background; other scan types
                            // keep the default.
                            if (scanType.ToString() == "Full Scan")
                                lblScanTypeDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        }
                    }
                }
                // The location is set whatever the scan date, as long as no earlier step threw.
                if (location != null)
                {
                    // The same path goes into the label and its tooltip, so a long path can still
                    // be read on hover.
                    ucSettings.lblLocation.Content = ucSettings.lblLocation.ToolTip = location.ToString();
                }
                else
                {
                    // The default export folder is Reg-Tuner on the current user's desktop,
                    // created if it is missing. It is shown but not stored.
                    String defloc = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "Reg-Tuner");
                    if (!Directory.Exists(defloc))
                    {
                        Directory.CreateDirectory(defloc);
                    }
                    ucSettings.lblLocation.Content = ucSettings.lblLocation.ToolTip = defloc;
                }
            }
            catch (Exception ex)
            {
                // The dashboard keeps whatever state it had reached before the exception.
                createLog(ex.Message);
            }
        }
    }
}
