/*
 * Runs registry scans and cleaning on background workers and shows the results grouped by
 * category, then mirrors the latest figures on the main window's dashboard. Each start method sets
 * fifteen category flags, a scan-type label and the direct-clean switch, then calls startRegScan,
 * which creates a fresh registryOperations object and a worker whose DoWork calls the scan method
 * for every enabled flag. The scan's completed handler sorts ro.listScannedResult, builds one
 * summary row per category, stores the figures through rop and refreshes the dashboard. regClean
 * then uses a second worker that calls the backup methods for every checked issue and next cleans
 * those issues one by one, copying each into listDelete. Both workers and the UI handlers share ro
 * and its processRuning flag, so cleaning depends on the results of the last completed scan still
 * being held in ro.
 */
using Microsoft.Win32;
using Reg_Tuner.RegistryFunctions;
using Reg_Tuner.RegScannerCleaner.RegistryOperations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Reg_Tuner.RegScannerCleaner
{
    public partial class RegScannerCleaner : UserControl
    {
        /// <summary>
        /// Replaced by a new instance on every scan. It holds the result list, the processRuning
        /// stop flag and the progress strings that the workers write and the progress handlers
        /// read.
        /// </summary>
        RegistryOperations.registryOperations ro;
        BackgroundWorker bgwReg;
        BackgroundWorker bgwClean;
        /// <summary>
        /// Display copies of the issues the last cleaning run processed, all with check set to
        /// true. It stays null until cleaning first runs, and the detail grid reads it instead of
        /// ro once isCleaned is set.
        /// </summary>
        private List<scannedResult> listDelete;
        /// <summary>
        /// Resolved once, when the control is constructed. If the main window is not of type main,
        /// this is null and every later dashboard or progress-bar access throws.
        /// </summary>
        main main = Application.Current.MainWindow as main;
        /// <summary>
        /// Each of the fifteen flags enables one category block in BgwReg_DoWork. Every start
        /// method sets all of them before it calls startRegScan.
        /// </summary>
        bool missingSD = false;
        bool unusedFE = false;
        bool activeXCI = false;
        bool typeL = false;
        bool applications = false;
        bool fonts = false;
        bool applicationP = false;
        bool helpF = false;
        bool installer = false;
        bool obsoleteS = false;
        bool runAS = false;
        bool startMO = false;
        bool muiC = false;
        bool soundE = false;
        bool windowsS = false;
        /// <summary>
        /// Set to true by the cleaning summary once it has added at least one row. While true, the
        /// detail grid lists deleted items from listDelete and hides its first column.
        /// </summary>
        bool isCleaned = false;
        bool isCleaned1 = false;
        RegistryFunctions.RegistryFunctions rop = new RegistryFunctions.RegistryFunctions();
        /// <summary>
        /// Names of the two switchable panels. Each one has a companion StackPanel whose name is
        /// the same name with "St" appended.
        /// </summary>
        static string[] grids = new string[] { "gridCategory", "gridSubCategory" };

        /// <summary>
        /// The label that is stored with the scan result. The completed handler resets it to
        /// "Partial Scan" after storing it.
        /// </summary>
        private string scanType = "Partial Scan";
        /// <summary>
        /// Read from the settings page label each time cleaning starts, and passed to the backup
        /// calls.
        /// </summary>
        string registry_backup_location = "";
        /// <summary>
        /// When true, the scan's completed handler starts cleaning at once if it found any issue.
        /// </summary>
        bool allowDirectCleaning = false;

        /// <summary>
        /// Consttructor
        /// </summary>
        public RegScannerCleaner()
        {
            // Must run before showGridS, because FindName only finds elements once the XAML has
            // been loaded.
            InitializeComponent();
            showGridS("gridCategory");
        }

        /// <summary>
        /// show category grid and category detail grid
        /// </summary>
        /// <param name="name"></param>
        private void showGridS(string name)
        {
            // Collapses every panel and its "St" companion, then shows only the named one. A name
            // that is not in the XAML makes FindName return null, and setting Visibility on it
            // then throws.
            for (int i = 0; i < grids.GetLength(0); i++)
            {
                ((Grid)this.FindName(grids[i])).Visibility = Visibility.Collapsed;
                ((StackPanel)this.FindName(grids[i] + "St")).Visibility = Visibility.Collapsed;
            }
            ((Grid)this.FindName(name)).Visibility = Visibility.Visible;
            ((StackPanel)this.FindName(name + "St")).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// go back to category grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btngoBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            showGridS("gridCategory");
        }

        /// <summary>
        /// Cleans whatever ro.listScannedResult holds from the last scan, honouring each item's
        /// check flag.
        /// </summary>
        private void btnStartCleanning_MouseUp(object sender, MouseButtonEventArgs e)
        {
            regClean();
        }

        /// <summary>
        /// Disables the scan buttons on the main window and on the optimizer page while a scan
        /// runs. BgwReg_RunWorkerCompleted re-enables them.
        /// </summary>
        private void enableScanningButtons(bool value)
        {
            main.btnQuickscan.IsEnabled = value;
            main.ucRegOptimzer.btnStartScan.IsEnabled = value;
        }

        /// <summary>
        /// Scans the single category whose checkbox name is passed in, and arms direct cleaning for
        /// when the scan ends. It runs only if the licence check passes. A name that matches no
        /// case leaves every flag false, so the worker reports progress only and finds nothing.
        /// </summary>
        public void startOneCategoryScananddeltele(string name)
        {
            if (allAction())
            {
                // Clears the flags left by a previous scan, so that only the chosen category runs.
                windowsS = soundE = muiC = startMO = runAS = obsoleteS = installer = helpF = applicationP = fonts = applications = typeL = activeXCI = unusedFE = missingSD = false;
                switch (name)
                {
                    case "chMissingSD":
                        missingSD = true;
                        break;
                    case "chUnusedFE":
                        unusedFE = true;
                        break;
                    case "chActiveXCI":
                        activeXCI = true;
                        break;
                    case "chTypeL":
                        typeL = true;
                        break;
                    case "chApplication":
                        applications = true;
                        break;
                    case "chFonts":
                        fonts = true;
                        break;
                    case "chApplicationP":
                        applicationP = true;
                        break;
                    case "chHelpF":
                        helpF = true;
                        break;
                    case "chInstaller":
                        installer = true;
                        break;
                    case "chObsloteS":
                        obsoleteS = true;
                        break;
                    case "chRunAS":
                        runAS = true;
                        break;
                    case "chStartMO":
                        startMO = true;
                        break;
                    case "chMUIC":
                        muiC = true;
                        break;
                    case "chSoundE":
                        soundE = true;
                        break;
                    case "chWindowsS":
                        windowsS = true;
                        break;
                }
                scanType = "Partial Scan";
                // Consumed and cleared by regClean. Only this path sets it, so a single-category
                // scan goes straight on to cleaning.
                allowDirectCleaning = true;
                enableScanningButtons(false);
                startRegScan();
            }
            else
            {
                // When the product is not active, the register page opens instead of starting a
                // scan.
                showOnLicenceCanlcel();
            }
        }

        /// <summary>
        /// Builds the category set from the optimizer page's checkboxes. This path has no licence
        /// check and never cleans directly. With nothing checked, the scan still runs and finds
        /// nothing.
        /// </summary>
        public void startCustomeScan()
        {
            // Every name must exist as a CheckBox in ucRegOptimzer. Otherwise the cast or the
            // IsChecked access below throws.
            string[] bt = { "chMissingSD", "chUnusedFE", "chActiveXCI", "chTypeL", "chApplication", "chFonts", "chApplicationP", "chHelpF", "chInstaller", "chObsloteS", "chRunAS", "chStartMO", "chMUIC", "chSoundE", "chWindowsS" };
            windowsS = soundE = muiC = startMO = runAS = obsoleteS = installer = helpF = applicationP = fonts = applications = typeL = activeXCI = unusedFE = missingSD = false;
            allowDirectCleaning = false;

            enableScanningButtons(false);

            int count = 0;
            for (int i = 0; i < bt.GetLength(0); i++)
            {
                // IsChecked is a nullable bool, so comparing it with true counts an indeterminate
                // box as unchecked.
                if (((CheckBox)main.ucRegOptimzer.FindName(bt[i])).IsChecked == true)
                {
                    switch (bt[i])
                    {
                        case "chMissingSD":
                            missingSD = true;
                            break;
                        case "chUnusedFE":
                            unusedFE = true;
                            break;
                        case "chActiveXCI":
                            activeXCI = true;
                            break;
                        case "chTypeL":
                            typeL = true;
                            break;
                        case "chApplication":
                            applications = true;
                            break;
                        case "chFonts":
                            fonts = true;
                            break;
                        case "chApplicationP":
                            applicationP = true;
                            break;
                        case "chHelpF":
                            helpF = true;
                            break;
                        case "chInstaller":
                            installer = true;
                            break;
                        case "chObsloteS":
                            obsoleteS = true;
                            break;
                        case "chRunAS":
                            runAS = true;
                            break;
                        case "chStartMO":
                            startMO = true;
                            break;
                        case "chMUIC":
                            muiC = true;
                            break;
                        case "chSoundE":
                            soundE = true;
                            break;
                        case "chWindowsS":
                            windowsS = true;
                            break;
                    }
                    count++;
                }

            }
            // Fifteen is the length of bt, so the scan counts as full only when every box is
            // checked. For example, 14 checked boxes give "Partial Scan".
            if (count == 15)
                scanType = "Full Scan";
            else
                scanType = "Partial Scan";

            startRegScan();
        }

        /// <summary>
        /// Enables all fifteen categories. No licence check is made here.
        /// </summary>
        public void startFullScan()
        {
            scanType = "Full Scan";
            allowDirectCleaning = false;
            enableScanningButtons(false);

            windowsS = soundE = muiC = startMO = runAS = obsoleteS = installer = helpF = applicationP = fonts = applications = typeL = activeXCI = unusedFE = missingSD = true;
            startRegScan();
        }

        /// <summary>
        /// Enables eleven categories and leaves out Windows services, sound events, the MUI cache
        /// and help files.
        /// </summary>
        public void startQuickScan()
        {
            scanType = "Quick Scan";
            allowDirectCleaning = false;
            enableScanningButtons(false);

            startMO = runAS = obsoleteS = installer = applicationP = fonts = applications = typeL = activeXCI = unusedFE = missingSD = true;
            windowsS = soundE = muiC = helpF = false;
            startRegScan();
        }

        /// <summary>
        /// Prepares the progress view, builds a fresh scan object and worker, and starts the scan
        /// asynchronously.
        /// </summary>
        private void startRegScan()
        {
            lblnoIssue.Visibility = Visibility.Collapsed;
            main.showProgressbar();
            main.ucRegProgressBar.pbaction.Content = "Scanning";
            main.ucRegProgressBar.progressBr.Foreground = Brushes.Red;

            // Switches the detail grid back to reading ro.listScannedResult instead of the
            // previous listDelete.
            isCleaned = false;
            if (ro != null)
                ro = null;
            // A new instance per scan discards earlier results and their check states.
            ro = new RegistryOperations.registryOperations();
            ro.listScannedResult.Clear();
            // Must be true before the worker starts, because DoWork stops at the next category
            // once it is false. cancelProcess clears it.
            ro.processRuning = true;
            // A new worker is created on every call and the handlers are attached to that instance
            // only. On a freshly created worker IsBusy is always false, so RunWorkerAsync always
            // runs.
            bgwReg = new BackgroundWorker();
            bgwReg.DoWork += new DoWorkEventHandler(BgwReg_DoWork);
            bgwReg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgwReg_RunWorkerCompleted);
            bgwReg.WorkerReportsProgress = true;
            bgwReg.WorkerSupportsCancellation = true;
            bgwReg.ProgressChanged += new ProgressChangedEventHandler(BgwReg_ProgressChanged);
            if (!(bgwReg.IsBusy))
                bgwReg.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread, because the worker was started from it. It reads the status
        /// strings that the scan methods set on ro. The bar and percentage stop moving once
        /// processRuning is false.
        /// </summary>
        private void BgwReg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            main.ucRegProgressBar.pbfileno.Content = "(" + ro.currentRegStatus + ") Registries";
            main.ucRegProgressBar.pbfilepath.Text = ro.currentRegistry;
            if (ro != null && ro.processRuning)
            {
                main.ucRegProgressBar.progressBr.Value = e.ProgressPercentage;
                main.ucRegProgressBar.pbpercentage.Content = e.ProgressPercentage.ToString() + " %";
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, whether it was cancelled or not. e.Cancelled
        /// is not read, so a cancelled scan still shows and stores what it found before stopping.
        /// </summary>
        private void BgwReg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            enableScanningButtons(true);
            dataGrid.Items.Clear();
            lblResultStatus.Content = ro.listScannedResult.Count + " Issues Found.";

            // Orders the results by category and, within a category, by registry key. This makes
            // equal categories adjacent for the grouping below.
            ro.listScannedResult.Sort((x, y) => x.MainCategory == y.MainCategory ? string.Compare(x.issueRegistryKey, y.issueRegistryKey) : string.Compare(x.MainCategory, y.MainCategory));

            // Records the categories that already have a row, so that each category produces
            // exactly one summary row.
            List<string> added = new List<string>();
            foreach (scannedResult item in ro.listScannedResult)
            {
                List<string> categoryItems = added.FindAll(delegate (String value) { return value == item.MainCategory; });
                if (categoryItems.Count == 0)
                {
                    List<scannedResult> scannedResults = ro.listScannedResult.FindAll(delegate (scannedResult ScannedFiles) { return ScannedFiles.MainCategory.Equals(item.MainCategory); });
                    added.Add(item.MainCategory);
                    string risk = "No Risk";
                    long issuesCount = scannedResults.Count;
                    // Turns the issue count into a risk label: 1 to 4 is Low, 5 to 9 is Medium, 10
                    // or more is High. For example, 7 issues give "Medium". The count is at least
                    // 1, because the current item is in its own category.
                    if (issuesCount > 0 && issuesCount < 5)
                        risk = "Low";
                    if (issuesCount >= 5 && issuesCount < 10)
                        risk = "Medium";
                    if (issuesCount >= 10)
                        risk = "High";

                    // Picks a colour by category name. A name that matches no case here gets
                    // white.
                    string backColor = "#ffffff";
                    switch (item.MainCategory)
                    {
                        case "Application Paths":
                            backColor = "#FFF57CA1";
                            break;

                        case "Installer":
                            backColor = "#FF1C54EE";
                            break;

                        case "Unused File Extentions":
                            backColor = "#FFF68E16";
                            break;

                        case "Fonts":
                            backColor = "#FF99D716";
                            break;

                        case "Missing Shared DLLs":
                            backColor = "#FF1FD0EE";
                            break;

                        case "Help Files":
                            backColor = "#FF16B4DB";
                            break;

                        case "Run At Startup":
                            backColor = "#FF7586EE";
                            break;

                        case "ActiveX and Class Issues":
                            backColor = "#FF1BBA16";
                            break;

                        case "MUI Cache":
                            backColor = "#FFF62849";
                            break;

                        case "Applications":
                            backColor = "#FF994B2E";
                            break;

                        case "Obsolete Software":
                            backColor = "#FFC31B83";
                            break;

                        case "Windows Services":
                            backColor = "#FF1BD3CD";
                            break;

                        case "Sound Events":
                            backColor = "#FFF616EE";
                            break;

                        default:
                            backColor = "#ffffff";
                            break;
                    }

                    // The summary row reuses scannedResult as a display record: issueData carries
                    // the issue count and issueRegistryKey carries the risk label, not real
                    // registry data.
                    dataGrid.Items.Add(new RegistryOperations.scannedResult()
                    {
                        backColor = (SolidColorBrush)new BrushConverter().ConvertFromString(backColor),
                        MainCategory = item.MainCategory,
                        issueCategory = item.issueCategory,
                        issueData = issuesCount.ToString(),
                        issueRegistryKey = risk
                    });
                }
            }

            // The date is stored as dd/MM/yyyy in the invariant culture. setdashboardstatus
            // compares the stored string with today's date in this same format, so both places
            // must use the same format.
            rop.setValueInCurrentUser("lastScan", DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
            // Stores the number found and resets the number deleted to zero. As a result, any scan
            // with issues shows the red "Fix Now" dashboard until cleaning writes its own count.
            rop.setValueInCurrentUser("noofscanfile", ro.listScannedResult.Count.ToString());
            rop.setValueInCurrentUser("noofdeletedfile", "0");
            rop.setValueInCurrentUser("scanType", scanType);
            // Reset so that a later path which does not set scanType stores "Partial Scan".
            scanType = "Partial Scan";
            // Reads back the values just written, so this call must come after the four writes
            // above.
            setdashboardstatus();
            main.showResult();
            showGridS("gridCategory");

            // An empty result hides the clean button and shows the "No Issue Found" label.
            if (ro.listScannedResult.Count < 1)
            {
                lblnoIssue.Visibility = Visibility.Visible;
                lblnoIssue.Content = "No Issue Found";
                btnStartCleanning.Visibility = Visibility.Collapsed;
            }
            else
            {
                lblnoIssue.Visibility = Visibility.Collapsed;
                btnStartCleanning.Visibility = Visibility.Visible;
            }

            // Only startOneCategoryScananddeltele sets allowDirectCleaning. After such a scan,
            // cleaning starts without waiting for the Clean button, but only if something was
            // found and the scan was not cancelled.
            if (ro.listScannedResult.Count > 0 && allowDirectCleaning && ro.processRuning)
            {
                regClean();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Each enabled category first checks for cancellation and then
        /// calls its scan methods. A category that has started always finishes, because
        /// cancellation is only seen between categories. The percentages are fixed per category
        /// whatever is enabled, so a quick scan's bar jumps over the disabled ranges before the
        /// final 100.
        /// </summary>
        private void BgwReg_DoWork(object sender, DoWorkEventArgs e)
        {
            bgwReg.ReportProgress(0);

            if (missingSD)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    // Setting e.Cancel and returning skips every remaining category. The completed
                    // handler still runs with the partial results.
                    e.Cancel = true;
                    return;
                }
                ro.getMissingSharedDlls1();
                bgwReg.ReportProgress(4);
                ro.getMissingSharedDlls2();
                bgwReg.ReportProgress(6);
            }
            if (unusedFE)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(7);
                ro.getUnusedExtensionsIssues1();
                bgwReg.ReportProgress(9);
                ro.getUnusedExtensionsIssues2();
                bgwReg.ReportProgress(11);
            }
            if (activeXCI)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(12);
                bgwReg.ReportProgress(14);
                ro.getActiveXClassIssues();
                bgwReg.ReportProgress(16);
            }
            if (typeL)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(17);
                bgwReg.ReportProgress(19);
                bgwReg.ReportProgress(21);
            }
            if (applications)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(22);
                bgwReg.ReportProgress(24);
                ro.getApplicationIssues();
                bgwReg.ReportProgress(26);
            }
            if (fonts)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(27);
                bgwReg.ReportProgress(29);
                ro.getFontsIssues();
                bgwReg.ReportProgress(31);
            }
            if (applicationP)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(32);
                bgwReg.ReportProgress(34);
                ro.getAppPathIssues();
                bgwReg.ReportProgress(36);
            }
            if (helpF)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(37);
                bgwReg.ReportProgress(39);
                ro.getHelpIssues();
                bgwReg.ReportProgress(41);
            }
            if (installer)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(42);
                bgwReg.ReportProgress(44);
                ro.getInstallerIssues();
                bgwReg.ReportProgress(46);
            }
            if (obsoleteS)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(47);
                bgwReg.ReportProgress(49);
                ro.getObsoleteIssues();
                bgwReg.ReportProgress(51);
            }
            if (runAS)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(52);
                bgwReg.ReportProgress(54);
                ro.getStartUpIssues();
                bgwReg.ReportProgress(56);
            }
            if (startMO)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(57);
                bgwReg.ReportProgress(59);
                bgwReg.ReportProgress(61);
            }
            if (muiC)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(62);
                bgwReg.ReportProgress(64);
                ro.getMuiCacheIssues();
                bgwReg.ReportProgress(66);
            }
            if (soundE)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(67);
                bgwReg.ReportProgress(69);
                ro.getSoundEventIssues();
                bgwReg.ReportProgress(71);
            }
            if (windowsS)
            {
                if (bgwReg.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    return;
                }
                bgwReg.ReportProgress(72);
                bgwReg.ReportProgress(74);
                ro.getWindowServicesIssues();
                bgwReg.ReportProgress(76);
            }
            // Reports completion and then delays the completed handler by 100 ms.
            bgwReg.ReportProgress(100);
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Marks one result as checked. A box that is not yet loaded is being bound to a new row,
        /// which is no user action, so that case is ignored. Matching uses the four display fields,
        /// because grid rows are copies that lack the fields needed for cleaning.
        /// </summary>
        private void chkSelectAll_Checked_1(object sender, RoutedEventArgs e)
        {
            // The row is the one whose checkbox raised the event. A checkbox that is not loaded
            // yet is being bound to a new row, which is no user change, so nothing changes then.
            CheckBox box = (CheckBox)sender;
            scannedResult tt = box.IsLoaded ? (scannedResult)box.DataContext : null;
            if (tt != null)
            {
                // The matching entry is taken before removal, to carry over validPath, name,
                // valueType and machineType, which the display copy does not hold.
                scannedResult old = ro.listScannedResult.Find(x => x.MainCategory == tt.MainCategory && x.issueCategory == tt.issueCategory && x.issueData == tt.issueData && x.issueRegistryKey == tt.issueRegistryKey);
                // Removes every entry with the same four fields. Duplicates therefore collapse
                // into the single entry added back below.
                ro.listScannedResult.RemoveAll(delegate (scannedResult ScannedFiles)
                {
                    return ScannedFiles.MainCategory.Equals(tt.MainCategory) && ScannedFiles.issueCategory.Equals(tt.issueCategory)
                        && ScannedFiles.issueData.Equals(tt.issueData) && ScannedFiles.issueRegistryKey.Equals(tt.issueRegistryKey);
                });

                // The rebuilt entry is appended at the end, so the list order changes. Cleaning
                // and backup later walk the list in this new order.
                ro.listScannedResult.Add(new scannedResult()
                {
                    MainCategory = tt.MainCategory,
                    issueCategory = tt.issueCategory,
                    issueData = tt.issueData,
                    issueRegistryKey = tt.issueRegistryKey,
                    validPath = old.validPath, name = old.name, valueType = old.valueType, machineType = old.machineType,
                    check = true
                });
            }
        }

        /// <summary>
        /// Mirrors the checked handler, rebuilding the matching entry with check set to false so
        /// that cleaning skips it.
        /// </summary>
        private void chkSelectAll_unChecked_1(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            scannedResult tt = box.IsLoaded ? (scannedResult)box.DataContext : null;
            if (tt != null)
            {
                scannedResult old = ro.listScannedResult.Find(x => x.MainCategory == tt.MainCategory && x.issueCategory == tt.issueCategory && x.issueData == tt.issueData && x.issueRegistryKey == tt.issueRegistryKey);
                ro.listScannedResult.RemoveAll(delegate (scannedResult ScannedFiles)
                {
                    return ScannedFiles.MainCategory.Equals(tt.MainCategory) && ScannedFiles.issueCategory.Equals(tt.issueCategory)
                        && ScannedFiles.issueData.Equals(tt.issueData) && ScannedFiles.issueRegistryKey.Equals(tt.issueRegistryKey);
                });

                ro.listScannedResult.Add(new scannedResult()
                {
                    MainCategory = tt.MainCategory,
                    issueCategory = tt.issueCategory,
                    issueData = tt.issueData,
                    issueRegistryKey = tt.issueRegistryKey,
                    validPath = old.validPath, name = old.name, valueType = old.valueType, machineType = old.machineType,
                    check = false
                });
            }
        }

        /// <summary>
        /// Opens the detail panel for the summary row selected in dataGrid. Nothing happens if no
        /// row is selected.
        /// </summary>
        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            scannedResult tt = (scannedResult)dataGrid.SelectedItem;
            if (tt != null)
                subcat_MouseUp(tt.MainCategory);
        }

        /// <summary>
        /// Fills the detail grid for one category. Before cleaning it lists every found issue.
        /// After cleaning it lists the deleted ones from listDelete and shows "Issues Deleted" as
        /// the status.
        /// </summary>
        private void subcat_MouseUp(string cat)
        {
            dataGridSub.Items.Clear();
            detailHead.Content = cat;

            // Hides the first column once cleaning has run, and shows it again before that.
            if (isCleaned)
                dataGridSub.Columns[0].Visibility = Visibility.Collapsed;
            else
                dataGridSub.Columns[0].Visibility = Visibility.Visible;

            int counter = 0;
            List<scannedResult> categoryissuelist;
            // Picks the source list. After cleaning, only listDelete entries with check set to
            // true are taken.
            if (!isCleaned)
            {
                categoryissuelist = ro.listScannedResult.FindAll(delegate (scannedResult ScannedFiles) { return ScannedFiles.MainCategory.Equals(cat); });
            }
            else
            {
                categoryissuelist = listDelete.FindAll(delegate (scannedResult ScannedFiles) { return ScannedFiles.MainCategory.Equals(cat) && ScannedFiles.check.Equals(true); });
            }
            // Both branches add the same display copy. Because the filter above already keeps only
            // checked entries after cleaning, counter always equals the list's length.
            foreach (scannedResult issue in categoryissuelist)
            {
                if (isCleaned && issue.check == true)
                {
                    counter++;
                    // The detail copies carry only display fields. The checkbox handlers look the
                    // full entry up in ro.listScannedResult again.
                    dataGridSub.Items.Add(new scannedResult()
                    {
                        MainCategory = issue.MainCategory,
                        issueData = issue.issueData,
                        issueRegistryKey = issue.issueRegistryKey,
                        check = issue.check,
                        issueCategory = issue.issueCategory,
                    });
                }
                else
                    if (isCleaned == false)
                {
                    counter++;
                    dataGridSub.Items.Add(new scannedResult()
                    {
                        MainCategory = issue.MainCategory,
                        issueData = issue.issueData,
                        issueRegistryKey = issue.issueRegistryKey,
                        check = issue.check,
                        issueCategory = issue.issueCategory,
                    });
                }

            }
            if (isCleaned)
                lblDetailStatus.Content = counter + " Issues Deleted";
            else
                lblDetailStatus.Content = counter + " Issues Found";

            showGridS("gridSubCategory");
        }

        /// <summary>
        /// Stops a running scan through CancelAsync and by clearing processRuning. Clearing the
        /// flag also stops a cleaning run, whose loop checks it on every item. It also suppresses
        /// the direct clean after a scan.
        /// </summary>
        public void cancelProcess()
        {
            if (bgwReg != null && bgwReg.IsBusy)
                bgwReg.CancelAsync();
            if (ro != null)
                ro.processRuning = false;
        }

        //#################
        //Cleanig part...
        //#################

        private void regClean()
        {
            // Cleaning runs only when the product is active. Otherwise the register page opens.
            if (allAction())
            {
                btnStartCleanning.IsEnabled = false;
                main.showProgressbar();
                main.ucRegProgressBar.pbaction.Content = "Deleting";
                main.ucRegProgressBar.progressBr.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF00D328");
                main.ucRegProgressBar.imgLoader.Visibility = Visibility.Visible;
                main.ucRegProgressBar.imgMainLoader.Visibility = Visibility.Collapsed;
                isCleaned = false;
                // Taken from the settings label's Content as text. If that Content is null,
                // ToString throws here.
                registry_backup_location = main.ucSettings.lblLocation.Content.ToString();
                // Set again so that a cancel issued during the scan does not stop this cleaning
                // run at once.
                ro.processRuning = true;

                // A new worker per run, with its own handler set, just as in startRegScan.
                bgwClean = new BackgroundWorker();
                bgwClean.DoWork += new DoWorkEventHandler(BgwClean_DoWork);
                bgwClean.WorkerReportsProgress = true;
                bgwClean.WorkerSupportsCancellation = true;
                bgwClean.ProgressChanged += new ProgressChangedEventHandler(BgwClean_ProgressChanged);
                bgwClean.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgwClean_RunWorkerCompleted);
                isCleaned = false;
                if (!(bgwClean.IsBusy))
                    bgwClean.RunWorkerAsync();

                // Cleared after starting, so a single-category scan triggers at most one automatic
                // clean.
                allowDirectCleaning = false;
            }
            else
            {
                showOnLicenceCanlcel();
            }
        }

        /// <summary>
        /// Builds the summary of deleted items, grouped by category with the same risk thresholds
        /// and colours as the scan summary.
        /// </summary>
        private void BgwClean_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnStartCleanning.IsEnabled = true;
            dataGrid.Items.Clear();

            // listDelete holds only checked items, so this filter keeps all of them. The count is
            // the number actually processed before any cancellation.
            List<scannedResult> deleteFiles = listDelete.FindAll(delegate (scannedResult ScannedFiles) { return ScannedFiles.check.Equals(true); });
            lblResultStatus.Content = deleteFiles.Count + " Issues Deleted.";

            // Both branches compare only the category, so items are grouped by category alone.
            // List.Sort is not stable, so the order within a category may change.
            deleteFiles.Sort((x, y) => x.MainCategory == y.MainCategory ? string.Compare(x.MainCategory, y.MainCategory) : string.Compare(x.MainCategory, y.MainCategory));

            List<string> added = new List<string>();
            foreach (scannedResult scannedFile in deleteFiles)
            {
                if (scannedFile.check)
                {
                    List<string> categoryItems = added.FindAll(delegate (String item) { return item == scannedFile.MainCategory; });
                    if (categoryItems.Count == 0)
                    {
                        added.Add(scannedFile.MainCategory);
                        List<scannedResult> countissues = deleteFiles.FindAll(delegate (scannedResult ScannedFiles) { return ScannedFiles.MainCategory.Equals(scannedFile.MainCategory); });
                        string risk = "No Risk";
                        long issuesCount = countissues.Count;
                        if (issuesCount > 0 && issuesCount < 5)
                            risk = "Low";
                        if (issuesCount >= 5 && issuesCount < 10)
                            risk = "Medium";
                        if (issuesCount >= 10)
                            risk = "High";
                        string backColor = "#ffffff";
                        switch (scannedFile.MainCategory)
                        {
                            case "Application Paths":
                                backColor = "#FFF57CA1";
                                break;

                            case "Installer":
                                backColor = "#FF1C54EE";
                                break;

                            case "Unused File Extentions":
                                backColor = "#FFF68E16";
                                break;

                            case "Fonts":
                                backColor = "#FF99D716";
                                break;

                            case "Missing Shared DLLs":
                                backColor = "#FF1FD0EE";
                                break;

                            case "Help Files":
                                backColor = "#FF16B4DB";
                                break;

                            case "Run At Startup":
                                backColor = "#FF7586EE";
                                break;

                            case "ActiveX and Class Issues":
                                backColor = "#FF1BBA16";
                                break;

                            case "MUI Cache":
                                backColor = "#FFF62849";
                                break;

                            case "Applications":
                                backColor = "#FF994B2E";
                                break;

                            case "Obsolete Software":
                                backColor = "#FFC31B83";
                                break;

                            case "Windows Services":
                                backColor = "#FF1BD3CD";
                                break;

                            case "Sound Events":
                                backColor = "#FFF616EE";
                                break;

                            default:
                                backColor = "#ffffff";
                                break;
                        }

                        dataGrid.Items.Add(new RegistryOperations.scannedResult()
                        {
                            backColor = (SolidColorBrush)new BrushConverter().ConvertFromString(backColor),
                            MainCategory = scannedFile.MainCategory,
                            issueCategory = scannedFile.issueCategory,
                            issueData = issuesCount.ToString(),
                            issueRegistryKey = risk
                        });
                        // Set only when a row is added. When nothing was deleted it stays false,
                        // and the detail grid keeps reading the scan list.
                        isCleaned = true;
                    }
                }
            }

            showGridS("gridCategory");
            btnStartCleanning.Visibility = Visibility.Collapsed;
            // Stores the processed count. If some issues were unchecked or the run was cancelled,
            // for example 12 found and 10 deleted, found stays greater than deleted and the
            // dashboard shows red with a result of 2.
            rop.setValueInCurrentUser("noofdeletedfile", listDelete.Count.ToString());
            setdashboardstatus();
            main.showResult();
        }

        /// <summary>
        /// Runs on the UI thread. Progress 0 is the backup phase. Any later value means deletion
        /// has begun, so the loader images are swapped.
        /// </summary>
        private void BgwClean_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            main.ucRegProgressBar.pbfilepath.Text = ro.currentRegistry;
            if (e.ProgressPercentage == 0)
            {
                main.ucRegProgressBar.pbaction.Content = "Creating Backup";
            }
            else
            {
                main.ucRegProgressBar.pbaction.Content = "Deleting";
                main.ucRegProgressBar.imgLoader.Visibility = Visibility.Collapsed;
                main.ucRegProgressBar.imgMainLoader.Visibility = Visibility.Visible;
            }
            main.ucRegProgressBar.progressBr.Value = e.ProgressPercentage;
            main.ucRegProgressBar.pbfileno.Content = ro.currentRegStatus;
            main.ucRegProgressBar.pbpercentage.Content = e.ProgressPercentage.ToString() + " %";
        }

        private void BgwClean_DoWork(object sender, DoWorkEventArgs e)
        {
            // Resets the shared status strings before the first report, so the bar does not show
            // the scan's last values.
            ro.currentRegStatus = "0 Registries";
            ro.currentRegistry = "";
            bgwClean.ReportProgress(0);

            // Starts the backup text with the header line that .reg files begin with.
            // createBackupFile is called once per checked issue, and writeBackup then receives
            // this accumulated message.
            ro.message = "";
            ro.message += "Windows Registry Editor Version 5.00" + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            foreach (scannedResult issue in ro.listScannedResult)
            {
                if (issue.check)
                {
                    ro.createBackupFile(issue.machineType, issue.validPath, issue.name, issue.valueType, registry_backup_location);
                }
            }
            ro.writeBackup(registry_backup_location, ro.message);
            // Pauses 3 seconds after the backup, before any entry is cleaned.
            System.Threading.Thread.Sleep(3000);

            // The count of checked issues, used as the divisor for progress. When it is zero, no
            // item passes the check below, so no division happens.
            int totalToBeDeleted = 0;
            foreach (scannedResult issue in ro.listScannedResult)
            {
                if (issue.check)
                    totalToBeDeleted++;
            }
            int deletedyet = 0;
            if (listDelete != null)
                listDelete = null;
            listDelete = new List<scannedResult>();
            // Cleaning starts only after the backup step has finished. Cancellation is checked
            // before every item, so a stop leaves listDelete holding only the items already
            // processed.
            foreach (scannedResult issue in ro.listScannedResult)
            {
                if (bgwClean.CancellationPending || !ro.processRuning)
                {
                    e.Cancel = true;
                    break;
                }
                if (issue.check)
                {
                    // The copy holds display fields only, which is enough for the deleted-items
                    // grids.
                    listDelete.Add(new scannedResult()
                    {
                        check = true,
                        MainCategory = issue.MainCategory,
                        issueCategory = issue.issueCategory,
                        issueData = issue.issueData,
                        issueRegistryKey = issue.issueRegistryKey
                    });
                    ro.cleanRegistryProcess(issue.valueType, issue.validPath, issue.name, issue.machineType, issue.MainCategory, issue.issueData);
                    deletedyet++;
                    ro.currentRegStatus = deletedyet + " Registries";
                    ro.currentRegistry = issue.issueData;
                    // Integer percentage of the checked items done. For example, with 3 checked
                    // items the reports are 33, 66 and 100.
                    bgwClean.ReportProgress(deletedyet * 100 / totalToBeDeleted);
                    // Waits 300 ms after each item, so a run with 20 checked items takes at least
                    // 6 seconds in this loop alone.
                    System.Threading.Thread.Sleep(300);
                }
            }
            // Reports 100 even after a cancel, then delays the completed handler by one second.
            bgwClean.ReportProgress(100);
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// The licence gate used before single-category scans and before cleaning, returning the
        /// activation state from the register page.
        /// </summary>
        private bool allAction()
        {
            return main.ucRegister.isActive();
        }

        /// <summary>
        /// Opens the register page and calls its buykeyafterscanning method.
        /// </summary>
        private void showOnLicenceCanlcel()
        {
            main.openRegisterGrid();
            main.ucRegister.buykeyafterscanning();
        }

        /// <summary>
        /// Updates the dashboard from the four stored values, but only when the stored last-scan
        /// date is today. The date may parse as either dd/MM/yyyy or dd-MM-yyyy, yet only the slash
        /// form can equal today's string below. A dash-form or older date therefore leaves the
        /// dashboard unchanged.
        /// </summary>
        private void setdashboardstatus()
        {
            object lastScan = rop.getValueFormCurrentUser("lastScan");
            object issueFound = rop.getValueFormCurrentUser("noofscanfile");
            object cleaned = rop.getValueFormCurrentUser("noofdeletedfile");
            object scantype = rop.getValueFormCurrentUser("scanType");
            DateTime dt;
            if (lastScan != null && issueFound != null && (DateTime.TryParseExact(lastScan.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt) || DateTime.TryParseExact(lastScan.ToString(), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt)))
            {
                if (lastScan.ToString() == DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture))
                {
                    Style imgstylered = main.FindResource("imgstylered") as Style;
                    Style imgstylegreen = main.FindResource("imgstylegreen") as Style;
                    Style imgstyleyellow = main.FindResource("imgstyleyellow") as Style;
                    Style styleBrDashR = FindResource("styleBrDashR") as Style;
                    Style styleBrDashG = FindResource("styleBrDashG") as Style;
                    Style styleBrDashY = FindResource("styleBrDashY") as Style;
                    int temp;
                    // A non-numeric or negative found count falls through to the green "No Issue"
                    // view, with dashes for the cleaned and result figures.
                    if (int.TryParse(issueFound.ToString(), out temp) && Convert.ToInt32(issueFound.ToString()) >= 0)
                    {
                        int issues = Convert.ToInt32(issueFound.ToString());
                        int cleanedfile = 0;
                        // A cleaned value that is not numeric counts as zero.
                        if (int.TryParse(cleaned.ToString(), out temp))
                            cleanedfile = Convert.ToInt32(cleaned.ToString());
                        // The order of checks matters. More issues than cleaned gives red.
                        // Otherwise a stopped run gives yellow before equality is tested, so a
                        // cancelled run with equal counts shows "Unknown Status". Equal counts on
                        // a running or absent ro give green. Fewer found than cleaned while
                        // running changes no colours, though the figures are still updated below.
                        if (issues > cleanedfile)
                        {
                            main.imgMoniter.Style = imgstylered;
                            main.lblDiskStatusDhashboard.Content = "Fix Now";
                            main.lblDiskStatusDhashboard.Foreground = Brushes.White;
                            main.brDiskStatusDhashboard.Style = styleBrDashR;
                            main.lbldashstatus.Content = "System is at risk.";
                            main.lbldashstatus.Foreground = Brushes.White;
                            main.brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                            main.lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                            main.lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFDE2626");
                        }
                        else if (ro != null && !ro.processRuning)
                        {
                            main.imgMoniter.Style = imgstyleyellow;
                            main.lblDiskStatusDhashboard.Content = "Not Defind";
                            main.lblDiskStatusDhashboard.Foreground = Brushes.White;
                            main.brDiskStatusDhashboard.Style = styleBrDashY;
                            main.lbldashstatus.Content = "Unknown Status.";
                            main.lbldashstatus.Foreground = Brushes.Black;
                            main.brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFF9F1C");
                            main.lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFF9F1C");
                            main.lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFF9F1C");
                        }
                        else if (issues == cleanedfile)
                        {
                            main.imgMoniter.Style = imgstylegreen;
                            main.lblDiskStatusDhashboard.Content = "No Issue";
                            main.lblDiskStatusDhashboard.Foreground = Brushes.White;
                            main.brDiskStatusDhashboard.Style = styleBrDashG;
                            main.lbldashstatus.Content = "System is secured.";
                            main.lbldashstatus.Foreground = Brushes.Black;
                            main.brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                            main.lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                            main.lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        }
                        main.lblissuefoundDhaschboard.Content = issues.ToString();
                        main.lblcleanedfilesDhaschboard.Content = cleanedfile.ToString();
                        // The remaining figure is found minus cleaned. For example, 12 found and
                        // 10 cleaned show 2.
                        main.lblResultDhaschboard.Content = (issues - cleanedfile).ToString();
                    }
                    else
                    {
                        main.imgMoniter.Style = imgstylegreen;
                        main.lblDiskStatusDhashboard.Content = "No Issue";
                        main.lblDiskStatusDhashboard.Foreground = Brushes.White;
                        main.brDiskStatusDhashboard.Style = styleBrDashG;
                        main.lblissuefoundDhaschboard.Content = "0";
                        main.lblcleanedfilesDhaschboard.Content = "----";
                        main.lblResultDhaschboard.Content = "----";
                        main.lbldashstatus.Content = "System is secured.";
                        main.lbldashstatus.Foreground = Brushes.Black;
                        main.brdashstatus.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        main.lblissuefoundDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        main.lblcleanedfilesDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                    }
                    main.lblLastScanDhaschboard.Content = lastScan.ToString();
                    main.lblLastScanDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                    // The scan-type badge is green only for "Full Scan". Any other stored label
                    // gets the orange background.
                    if (scantype != null)
                    {
                        main.lblScanTypeDhaschboard.Content = scantype.ToString();

                        if (scantype.ToString() == "Full Scan")
                            main.lblScanTypeDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF96C730");
                        else
                            main.lblScanTypeDhaschboardBr.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFF9F1C");
                    }
                }
            }
        }
    }
}
