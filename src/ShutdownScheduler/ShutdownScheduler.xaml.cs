/*
 * Drives a WPF panel that schedules one power action per action name (shutdown, restart, log off,
 * hibernate, lock, sleep) and shows a dashboard of what is scheduled. Clicking a sidebar image
 * sets mainId and loads that action's saved schedule into the form through setshutdowndash. The
 * start button copies the time controls into fields on the UI thread and validates them; a
 * BackgroundWorker then registers the task through shs and saves a "kind+time" value through rg
 * under the action name. That saved value is what the form and dashboard read back: kinds 1 and 2
 * whose time has passed are removed, and the rest are shown. Cancel removes the task and value for
 * taskName, which the last setshutdowndash call set.
 */
using Microsoft.Win32;
using Reg_Tuner.ShutdownScheduler.Classes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32.TaskScheduler;
using Reg_Tuner.TimeControle;

namespace Reg_Tuner.ShutdownScheduler
{
    /// <summary>
    /// Interaction logic for ShutdownScheduler.xaml
    /// </summary>
    public partial class ShutdownScheduler : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Names must match the x:Name of grids in the markup; showGrid hides each of them before
        /// showing one.
        /// </summary>
        private String[] rightGrids = { "gridDashboard", "gridSchedeule" };
        /// <summary>
        /// Each name is both an image's x:Name and the prefix of its "style" and "styleHover"
        /// resources, which leftpannelclick looks up.
        /// </summary>
        private String[] leftpannellbl = { "dashboard", "shutdown", "restart", "logoff", "hibernate", "lock", "sleep" };
        /// <summary>
        /// Values 1 to 6 select argumentss[mainId - 1] in Bgw_DoWork, and 0 means the dashboard,
        /// where no action is chosen.
        /// </summary>
        int mainId = 0;
        /// <summary>
        /// Time-control values are copied here on the UI thread in btnStartSch_MouseUp, so
        /// Bgw_DoWork can use them without touching controls.
        /// </summary>
        String specifictime = "";
        String dailytime = "";
        String fromnawotime = "";
        String onidealtime = "";
        String mycalanedertime = "";
        /// <summary>
        /// Action name of the form last loaded by setshutdowndash; while it is empty, cancel does
        /// nothing.
        /// </summary>
        String taskName = "";
        /// <summary>
        /// Action name of the last schedule run; the completed handler reloads the form from it.
        /// </summary>
        String arg = null;
        Reg_Tuner.Scheduler.Classes.scheduler shs = new Reg_Tuner.Scheduler.Classes.scheduler();
        /// <summary>
        /// These flags choose which kind Bgw_DoWork registers; btnStartSch_MouseUp sets exactly one
        /// of them before it starts the worker.
        /// </summary>
        Boolean speciT = false;
        Boolean fromT = false;
        Boolean dailyT = false;
        Boolean onideT = false;
        RegistryFunctions.RegistryFunctions rg = new RegistryFunctions.RegistryFunctions();
        /// <summary>
        /// Each name is used in the scheduled task name, the argument the task starts Reg-Tuner.exe
        /// with, the settings value name and the dashboard switch label, so the spelling must match.
        /// </summary>
        string[] argumentss = { "Shutdown", "Restart", "Logg Off", "Hibernate", "Lock", "Sleep" };
        /// <summary>
        /// x:Names of the four kind radio buttons, which setallradiobuttons clears together.
        /// </summary>
        String[] radiosButtons = { "radioST", "radioFN", "radioDY", "radioOI" };
        /// <summary>
        /// Host window whose gridBlack and loaderimage act as the busy overlay while a worker runs.
        /// </summary>
        main main = (Application.Current.MainWindow as main);
        BackgroundWorker bgw;
        BackgroundWorker bgwC;
        /// <summary>
        /// Opens on the dashboard. Filling the dashboard also deletes one-shot schedules whose time
        /// has passed.
        /// </summary>
        public ShutdownScheduler()
        {
            InitializeComponent();
            leftpannelclick("dashboard");
            showGrid("gridDashboard");
            setvaluefromregistry();
        }
        /// <summary>
        /// Loads an image packed into the Reg-Tuner assembly under ShutdownScheduler/Resources;
        /// UriSource must be set between BeginInit and EndInit.
        /// </summary>
        private BitmapImage createBitmapImage(String locationString)
        {
            BitmapImage myNewImage = new BitmapImage();
            myNewImage.BeginInit();
            myNewImage.UriSource = new Uri("pack://application:,,,/Reg-Tuner;component/ShutdownScheduler/Resources/" + locationString);
            myNewImage.EndInit();
            return myNewImage;
        }
        /// <summary>
        /// Gives every sidebar image its plain style, then gives the chosen one its hover style, so
        /// only that one looks selected. On the dashboard no action is chosen, so the start and
        /// cancel buttons are hidden.
        /// </summary>
        private void leftpannelclick(String lbl)
        {
            for (int i = 0; i < leftpannellbl.GetLength(0); i++)
            {
                Style leftls = this.FindResource(leftpannellbl[i] + "style") as Style;
                ((System.Windows.Controls.Image)this.FindName(leftpannellbl[i])).Style = leftls;
            }
            Style ls = this.FindResource(lbl + "styleHover") as Style;
            ((System.Windows.Controls.Image)this.FindName(lbl)).Style = ls;
            if (lbl == "dashboard")
            {
                btnStartSch.Visibility = System.Windows.Visibility.Hidden;
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Hides every right-hand grid before showing the named one, so only one is visible at a
        /// time.
        /// </summary>
        private void showGrid(String name)
        {
            for (int i = 0; i < rightGrids.GetLength(0); i++)
                ((System.Windows.Controls.Grid)this.FindName(rightGrids[i])).Visibility = System.Windows.Visibility.Hidden;
            ((System.Windows.Controls.Grid)this.FindName(name)).Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Returning to the dashboard sets mainId back to 0 and rereads all saved schedules, which
        /// also drops expired one-shot ones.
        /// </summary>
        private void dashboard_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("dashboard");
            showGrid("gridDashboard");
            mainId = 0;
            setvaluefromregistry();
        }

        /// <summary>
        /// Each sidebar handler pairs mainId n with argumentss[n - 1], here 1 with "Shutdown".
        /// setshutdowndash then fills the form from that action's saved value and records the
        /// action as taskName.
        /// </summary>
        private void shutdown_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("shutdown");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Shut Down";
            headingImage.Source= createBitmapImage("shutdownH.png");
            mainId = 1;
            setshutdowndash(argumentss[0]);
        }

        private void restart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("restart");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Restart";
            headingImage.Source = createBitmapImage("restartH.png");
            mainId = 2;
            setshutdowndash(argumentss[1]);
        }

        private void logoff_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("logoff");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Logoff";
            headingImage.Source = createBitmapImage("logoffH.png");
            // mainId 3 pairs with "Logg Off", the same spelling Bgw_DoWork uses for arg, so the
            // saved value is found under the same name.
            mainId = 3;
            setshutdowndash(argumentss[2]);
        }

        private void hibernate_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("hibernate");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Hibernate";
            headingImage.Source = createBitmapImage("hibernateH.png");
            mainId = 4;
            setshutdowndash(argumentss[3]);
        }

        private void lock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("lock");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Lock Computer";
            headingImage.Source = createBitmapImage("lockcompH.png");
            mainId = 5;
            setshutdowndash(argumentss[4]);
        }

        private void sleep_MouseUp(object sender, MouseButtonEventArgs e)
        {
            leftpannelclick("sleep");
            showGrid("gridSchedeule");
            lblrightgridheading.Content = "Schedule Sleep";
            headingImage.Source = createBitmapImage("sleepH.png");
            mainId = 6;
            setshutdowndash(argumentss[5]);
        }

        /// <summary>
        /// Focusing an input selects its kind, so the checked radio follows whatever the user
        /// edited; the calendar and the specific-time control both belong to kind 1.
        /// </summary>
        private void myCalendar_GotFocus(object sender, RoutedEventArgs e)
        {
            radioST.IsChecked = true;
        }

        private void tmclSpecificTime_GotFocus(object sender, RoutedEventArgs e)
        {
            radioST.IsChecked = true;
        }

        private void tmclFormNow_GotFocus(object sender, RoutedEventArgs e)
        {
            radioFN.IsChecked = true;
        }

        private void tmclDaily_GotFocus(object sender, RoutedEventArgs e)
        {
            radioDY.IsChecked = true;
        }

        private void tmclOnIdeal_GotFocus(object sender, RoutedEventArgs e)
        {
            radioOI.IsChecked = true;
        }

        /// <summary>
        /// All four time controls are read, not only the chosen one, because the worker thread
        /// cannot read controls.
        /// </summary>
        private void btnStartSch_MouseUp(object sender, MouseButtonEventArgs e)
        {
            specifictime = tmclSpecificTime.TimeControlerTime();
            dailytime = tmclDaily.TimeControlerTime();
            fromnawotime = tmclFormNow.TimeControlerTime();
            onidealtime = tmclOnIdeal.TimeControlerTime();
            mycalanedertime = myCalendar.SelectedDate.ToString();

            // If no radio is checked, the flags keep their earlier values, but the check below
            // then fails, so the worker never starts with them.
            if (radioST.IsChecked == true)
            {
                speciT = true;
                fromT = false;
                dailyT = false;
                onideT = false;
            }
            else if (radioFN.IsChecked == true)
            {
                speciT = false;
                fromT = true;
                dailyT = false;
                onideT = false;
            }
            else if (radioDY.IsChecked == true)
            {
                speciT = false;
                fromT = false;
                dailyT = true;
                onideT = false;
            }
            else if (radioOI.IsChecked == true)
            {
                speciT = false;
                  fromT = false;
                dailyT = false;
                onideT = true;
            }
            // Joins the calendar date with the specific time, e.g. "2030-01-15 18:05". It is built
            // only when a date is picked, because an unset SelectedDate gives an empty string.
            String jhj = "";
            if (mycalanedertime != "")
            {
                jhj = Convert.ToDateTime(mycalanedertime).ToString("yyyy-MM-dd") + " " + specifictime;
            }
            // Short-circuiting keeps Convert.ToDateTime(jhj) from running on an empty jhj. Kind 1
            // must lie in the future, kinds 2 and 4 must be nonzero durations, and daily is always
            // accepted.
            if ((mycalanedertime != "" && Convert.ToDateTime(jhj) > DateTime.Now && radioST.IsChecked == true) ||
                (fromnawotime != "00:00" && radioFN.IsChecked == true) ||
                (onidealtime != "00:00" && radioOI.IsChecked == true) ||
                (radioDY.IsChecked == true))
            {
                this.main.gridBlack.Visibility = System.Windows.Visibility.Visible;
                this.main.loaderimage.AutoStart = true;
                // The overlay shown above is hidden in Bgw_RunWorkerCompleted, which runs back on
                // the UI thread after the work ends or fails.
                bgw = new BackgroundWorker();
                bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bgw_RunWorkerCompleted);
                if (!bgw.IsBusy)
                    bgw.RunWorkerAsync();
            }
            else
            {
                MessageBox.Show("Please select and fill schedule criteria with valid values.");
            }
        }

        /// <summary>
        /// Reloading through setshutdowndash(arg) shows the new schedule and puts cancel in place
        /// of start.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.main.gridBlack.Visibility = System.Windows.Visibility.Hidden;
            this.main.loaderimage.AutoStart = false;
            // A failed registration or registry write is reported; the form then shows what is
            // stored.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            setshutdowndash(arg);
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Maps mainId to the action name, spelled as in argumentss, because the saved value
            // and the dashboard are keyed by that name.
            if (mainId == 1)
                arg = "Shutdown";
            else if (mainId == 2)
                arg = "Restart";
            else if (mainId == 3)
                arg = "Logg Off";
            else if (mainId == 4)
                arg = "Hibernate";
            else if (mainId == 5)
                arg = "Lock";
            else if (mainId == 6)
                arg = "Sleep";

            // Kind 1 saves "1+date time", e.g. "1+2030-01-15 18:05"; expiry checks later parse the
            // part after '+'.
            if (speciT)
            {
                DateTime dt1 = Convert.ToDateTime(mycalanedertime);
                shs.scheduleForPerticularTime(dt1.ToString("yyyy-MM-dd") + " " + specifictime, arg);
                rg.setValueInCurrentUser(arg, "1+" + dt1.ToString("yyyy-MM-dd") + " " + specifictime);
            }
            else if (fromT)
            {
                // Kind 2 turns "HH:mm" into an offset from now, so "02:15" at 10:00 targets 12:15.
                // It saves "2+target+02:15", so expiry can use the target while the form restores
                // the duration.
                String[] sparateFromNawoTime = fromnawotime.Split(new Char[] { ':' });
                DateTime d = DateTime.Now;
                d = d.AddHours(Convert.ToDouble(sparateFromNawoTime[0]));
                d = d.AddMinutes(Convert.ToDouble(sparateFromNawoTime[1]));
                shs.scheduleForPerticularTime(d.ToString(), arg);
                rg.setValueInCurrentUser(arg, "2+" + d.ToString() + "+" + fromnawotime);
            }
            else if (dailyT)
            {
                // Daily passes today's date joined with the time, but saves only the time, as
                // "3+time".
                shs.scheduleDaily((DateTime.Now.ToString("yyyy-MM-dd") + " " + dailytime), arg);
                rg.setValueInCurrentUser(arg, "3+" + dailytime);
            }
            else if (onideT)
            {
                // Kind 4 converts "HH:mm" to minutes: "01:30" gives 30 + 60 = 90, and "00:45"
                // gives 45. The saved value keeps the text, e.g. "4+01:30".
                String[] split = onidealtime.Split(new char[] { ':' });
                double spl = Convert.ToDouble(split[1]);
                if (split[0] != "00")
                    spl = spl + (60 * Convert.ToDouble(split[0]));
                shs.scheduleOnIdeal(spl, arg);
                rg.setValueInCurrentUser(arg, "4+" + onidealtime);
            }
        }

        /// <summary>
        /// Runs only after setshutdowndash has set taskName, that is, after an action has been
        /// opened.
        /// </summary>
        private void btnCancel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (taskName != "")
            {
                this.main.gridBlack.Visibility = System.Windows.Visibility.Visible;
                this.main.loaderimage.AutoStart = true;
                bgwC = new BackgroundWorker();
                bgwC.DoWork += new DoWorkEventHandler(BgwC_DoWork);
                bgwC.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgwC_RunWorkerCompleted);
                if (!bgwC.IsBusy)
                    bgwC.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The value for taskName is gone by now, so setshutdowndash resets the form and shows
        /// start again.
        /// </summary>
        private void BgwC_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.main.gridBlack.Visibility = System.Windows.Visibility.Hidden;
            this.main.loaderimage.AutoStart = false;
            setshutdowndash(taskName);

        }

        /// <summary>
        /// Removes both the scheduled task and the saved value, so neither the dashboard nor the
        /// form lists it afterwards.
        /// </summary>
        private void BgwC_DoWork(object sender, DoWorkEventArgs e)
        {
            shs.removeTask(taskName);
            rg.deleteFromCurrentUserValue(taskName);
        }

        /// <summary>
        /// Rebuilds the dashboard. Every row is reset to its SCR image and "No Schedule"; then each
        /// action with a saved value is either shown or, if it is an expired one-shot, deleted.
        /// </summary>
        private void setvaluefromregistry()
        {
            Style ls = this.FindResource("styleLblSubHeadingRight") as Style;
            Style sw = this.FindResource("styleLblSubHeadingRightHover") as Style;
            lblRightSubHeaderDash.Content = "No Tast Assigned";
            lblRightSubHeaderDash.Style = ls;
            im1.Source = createBitmapImage("shutdownSCR.png");
            run1.Text = "No Schedule";
            run11.Text = "";
            im2.Source = createBitmapImage("restartSCR.png");
            run2.Text = "No Schedule";
            run22.Text = "";
            im3.Source = createBitmapImage("logoffSCR.png");
            run3.Text = "No Schedule";
            run33.Text = "";
            im4.Source = createBitmapImage("hibernateSCR.png");
            run4.Text = "No Schedule";
            run44.Text = "";
            im5.Source = createBitmapImage("lockcompSCR.png");
            run5.Text = "No Schedule";
            run55.Text = "";
            im6.Source = createBitmapImage("sleepSCR.png");
            run6.Text = "No Schedule";
            run66.Text = "";
            // Each saved value is split on '+' into kind, time and, for kind 2 only, the original
            // duration.
            foreach (String item in argumentss)
            {
                object value = rg.getValueFormCurrentUser(item);
                if (value != null)
                {
                    String[] splitvalue = value.ToString().Split(new char[] { '+' });
                    if (splitvalue[0] != null && splitvalue[1] != null)
                    {
                        // counter is declared per action, so one shown schedule is enough to
                        // switch the heading to assigned, and later actions with no schedule do
                        // not switch it back.
                        int counter = 0;
                        switch (item)
                        {
                            case "Shutdown":
                                // Only kinds 1 and 2 can expire. The kind check keeps a daily or
                                // idle "HH:mm" value, which also parses as a time today, from
                                // being deleted.
                                DateTime tryDate;
                                // Reads both stored forms: "yyyy-MM-dd HH:mm" and the
                                // current culture's full date and time.
                                if (DateTime.TryParse(splitvalue[1], out tryDate) && tryDate < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im1.Source = createBitmapImage("shutdownSC.png");
                                    run1.Text = type;
                                    // For kind 2 the row shows the original duration, e.g.
                                    // "02:15", instead of the computed target time.
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run11.Text = splitvalue[2];
                                    else
                                        run11.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                            // Restart and the cases below repeat the Shutdown logic, each with its
                            // own row image and text runs.
                            case "Restart":
                                DateTime tryDaterestart;
                                if (DateTime.TryParse(splitvalue[1], out tryDaterestart) && tryDaterestart < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im2.Source = createBitmapImage("restartSC.png");
                                    run2.Text = type;
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run22.Text = splitvalue[2];
                                    else
                                        run22.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                            case "Logg Off":
                                DateTime tryDatelogoff;
                                if (DateTime.TryParse(splitvalue[1], out tryDatelogoff) && tryDatelogoff < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im3.Source = createBitmapImage("logoffSC.png");
                                    run3.Text = type;
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run33.Text = splitvalue[2];
                                    else
                                        run33.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                            case "Hibernate":
                                DateTime tryDatehibernate;
                                if (DateTime.TryParse(splitvalue[1], out tryDatehibernate) && tryDatehibernate < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im4.Source = createBitmapImage("hibernateSC.png");
                                    run4.Text = type;
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run44.Text = splitvalue[2];
                                    else
                                        run44.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                            case "Lock":
                                DateTime tryDatelock;
                                if (DateTime.TryParse(splitvalue[1], out tryDatelock) && tryDatelock < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im5.Source = createBitmapImage("lockcompSC.png");
                                    run5.Text = type;
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run55.Text = splitvalue[2];
                                    else
                                        run55.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                            case "Sleep":
                                DateTime tryDatesleep;
                                if (DateTime.TryParse(splitvalue[1], out tryDatesleep) && tryDatesleep < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                                {
                                    shs.removeTask(item);
                                    rg.deleteFromCurrentUserValue(item);
                                }
                                else
                                {
                                    String type = "";
                                    if (splitvalue[0] == "1")
                                        type = "At";
                                    else if (splitvalue[0] == "2")
                                        type = "From Now";
                                    else if (splitvalue[0] == "3")
                                        type = "Daily";
                                    else if (splitvalue[0] == "4")
                                        type = "On Ideal";

                                    im6.Source = createBitmapImage("sleepSC.png");
                                    run6.Text = type;
                                    if (splitvalue[0] == "2" && splitvalue.Length == 3)
                                        run66.Text = splitvalue[2];
                                    else
                                        run66.Text = splitvalue[1];
                                    counter++;
                                }
                                break;
                        }
                        if (counter > 0)
                        {
                            lblRightSubHeaderDash.Content = "Task Assinged";
                            lblRightSubHeaderDash.Style = sw;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unchecks all four kind radios, so no kind is selected.
        /// </summary>
        private void setallradiobuttons()
        {
            for (int i = 0; i < radiosButtons.GetLength(0); i++)
                ((System.Windows.Controls.RadioButton)this.FindName(radiosButtons[i])).IsChecked = false;
        }
        /// <summary>
        /// Loads the form for one action and records it as taskName for cancel. An expired one-shot
        /// value is deleted together with its task, and the form is reset as if nothing were saved.
        /// Otherwise the saved kind's radio and time control are restored, and the cancel button
        /// replaces start.
        /// </summary>
        private void setshutdowndash(String item)
        {
            Style ls = this.FindResource("styleLblSubHeadingRight") as Style;
            Style sw = this.FindResource("styleLblSubHeadingRightHover") as Style;
            taskName = item;
            object value = rg.getValueFormCurrentUser(item);
            if (value != null)
            {
                String[] splitvalue = value.ToString().Split(new char[] { '+' });
                if (splitvalue[0] != null && splitvalue[1] != null)
                {
                    DateTime tryDate;
                    if (DateTime.TryParse(splitvalue[1], out tryDate) && tryDate < DateTime.Now && (splitvalue[0] == "1" || splitvalue[0] == "2"))
                    {
                        shs.removeTask(item);
                        rg.deleteFromCurrentUserValue(item);
                        setallradiobuttons();
                        isCancelVisible(false);
                        tmclDaily.timpickersetDefaultvalue();
                        tmclFormNow.timpickersetDefaultvalue();
                        tmclOnIdeal.timpickersetDefaultvalue();
                        tmclSpecificTime.timpickersetDefaultvalue();
                        myCalendar.SelectedDate = null;
                        lblRightSubHeader.Content = "No Tast Assigned";
                        lblRightSubHeader.Style = ls;
                    }
                    else
                    {
                        if (splitvalue[0] == "1")
                        {
                            radioST.IsChecked = true;
                            String date = splitvalue[1];
                            String[] splitDate = date.Split(new char[] { ' ' });
                            myCalendar.SelectedDate = Convert.ToDateTime(date);
                            // The stored time is 24-hour; hours above 12 become PM, e.g. "18:05"
                            // becomes "06", "05", PM. Hour 12 is PM as it stands, and 00 is passed
                            // through unchanged as AM, which the time control reads back as 00.
                            String[] time = splitDate[1].Split(new char[] { ':' });
                            String AMPM = "AM";
                            int hour = Convert.ToInt32(time[0]);
                            if (hour == 12)
                                AMPM = "PM";
                            if (hour > 12)
                            {
                                AMPM = "PM";
                                hour = hour - 12;
                                time[0] = (hour < 10) ? "0" + hour.ToString() : hour.ToString();
                            }
                            tmclSpecificTime.setAllValuesToAllTextBoxes(time[0], time[1], AMPM);
                        }
                        else if (splitvalue[0] == "2" && splitvalue.Length ==3 )
                        {
                            // Restores the saved duration from the third part, so "02:15" fills
                            // "02" and "15" with no AM/PM.
                            radioFN.IsChecked = true;
                            String time = splitvalue[2];
                            String[] splitHrMin = time.Split(new char[] { ':' });
                            tmclFormNow.setAllValuesToAllTextBoxes(splitHrMin[0], splitHrMin[1], "");
                        }
                        else if (splitvalue[0] == "3")
                        {
                            // Daily values hold only the time and are converted to 12-hour as for
                            // kind 1, so "13:30" gives "01", "30", PM.
                            radioDY.IsChecked = true;
                            String time = splitvalue[1];
                            String[] splitHrMin = time.Split(new char[] { ':' });
                            String AMPM = "AM";
                            int hour = Convert.ToInt32(splitHrMin[0]);
                            if (hour == 12)
                                AMPM = "PM";
                            if (hour > 12)
                            {
                                AMPM = "PM";
                                hour = hour - 12;
                                splitHrMin[0] = (hour < 10) ? "0" + hour.ToString() : hour.ToString();
                            }
                            tmclDaily.setAllValuesToAllTextBoxes(splitHrMin[0], splitHrMin[1], AMPM);
                        }
                        else if (splitvalue[0] == "4")
                        {
                            // The idle value keeps its "HH:mm" text, so "01:30" is restored as it
                            // was typed, not as 90 minutes.
                            radioOI.IsChecked = true;
                            String time = splitvalue[1];
                            String[] splitHrMin = time.Split(new char[] { ':' });
                            tmclOnIdeal.setAllValuesToAllTextBoxes(splitHrMin[0], splitHrMin[1], "");
                        }
                        isCancelVisible(true);
                        lblRightSubHeader.Content = "Task Assinged";
                        lblRightSubHeader.Style = sw;
                    }
                }
            }
            else
            {
                // With no saved value the kind is cleared, every time control and the calendar are
                // reset, and start is shown.
                setallradiobuttons();
                isCancelVisible(false);
                tmclDaily.timpickersetDefaultvalue();
                tmclFormNow.timpickersetDefaultvalue();
                tmclOnIdeal.timpickersetDefaultvalue();
                tmclSpecificTime.timpickersetDefaultvalue();
                myCalendar.SelectedDate = null;
                lblRightSubHeader.Content = "No Tast Assigned";
                lblRightSubHeader.Style = ls;
            }
        }
        /// <summary>
        /// Switches between start and cancel, so while a schedule is shown only cancel is offered;
        /// the control's own gridBlack is shown together with cancel.
        /// </summary>
        private void isCancelVisible(Boolean value)
        {
            if (value)
            {
                btnCancel.Visibility = System.Windows.Visibility.Visible;
                btnStartSch.Visibility = System.Windows.Visibility.Hidden;
                gridBlack.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
                btnStartSch.Visibility = System.Windows.Visibility.Visible;
                gridBlack.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
