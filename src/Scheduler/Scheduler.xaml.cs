using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Reg_Tuner.Scheduler
{
    /// <summary>
    /// Interaction logic for Scheduler.xaml
    /// </summary>
    public partial class Scheduler : UserControl
    {
        main main = System.Windows.Application.Current.MainWindow as main;
        string specifictime = "", dailytime = "", fromnawotime = "", mycalanedertime = "", taskName = "";
        string arg = null;
        /// <summary>
        /// Background worker for load on scheduler command
        /// </summary>
        BackgroundWorker bgw;
        /// <summary>
        /// Background worker for cancel schrduled event
        /// </summary>
        BackgroundWorker bgwC;

        bool speciT = false, fromT = false, dailyT = false;

        private Classes.scheduler shs = new Classes.scheduler();
        private RegistryFunctions.RegistryFunctions rg = new RegistryFunctions.RegistryFunctions();

        /// <summary>
        /// Holds the radio button names
        /// </summary>
        string[] radiosButtons = { "radioST", "radioFN", "radioDY" };

        /// <summary>
        /// Constructor initializes and invokes intial componenet load 
        /// </summary>
        public Scheduler()
        {
            InitializeComponent();
            initializefunction();
        }

        /// <summary>
        /// Used to initialize all the componenet of the scheduler
        /// </summary>
        private void initializefunction()
        {
            //set default value from registry
            object value = rg.getValueFormCurrentUser("radio");
            if (value != null && value.ToString() == "true")
                radio.IsChecked = true;
            else if (value != null && value.ToString()=="false")
                radio.IsChecked = false;
            else
                radio.IsChecked = true;
            //set all radio button false
            setallradiobuttons();
            //make hide cancel button of scheduler
            isCancelVisible(false);
            //set default value of the timepicker custom controle
            tmclDaily.timpickersetDefaultvalue();
            tmclFormNow.timpickersetDefaultvalue();
            tmclSpecificTime.timpickersetDefaultvalue();
            //set default value of datepicker to null
            myCalendar.SelectedDate = null;
            //set default status and color
            lblRightSubHeader.Content = "No Tast Assigned";
            lblRightSubHeader.Foreground = Brushes.Gray;
            //check whetehr shutdown scheduler in home in on/off
            //"Run" indicates shutdown on
            object isSDOn = rg.getValueFormCurrentUser("Run");
            //"None" indicates shutdown off, insted of storing this element it is also infer when
            //any pre shcdule event is scheduled
            if (isSDOn != null)
                setshutdowndash("Run");
            else
            {
                object isAutoOn = rg.getValueFormCurrentUser("None");
                if (isAutoOn != null)
                    setshutdowndash("None");
            }
        }

        /// <summary>
        /// Used to set all the radio button value to false
        /// </summary>
        private void setallradiobuttons()
        {
            for (int i = 0; i < radiosButtons.GetLength(0); i++)
            {
                (this.FindName(radiosButtons[i]) as RadioButton).IsChecked=false;
            }
        }

        /// <summary>
        /// Used to make cancel button visible/hidden
        /// </summary>
        /// <param name="value"></param>
        private void isCancelVisible(bool value)
        {
            if (value)
            {
                btnCancel.Visibility = Visibility.Visible;
                btnStartTask.Visibility = Visibility.Hidden;
                gridBlack.Visibility = Visibility.Visible;
            }
            else
            {
                btnCancel.Visibility = Visibility.Hidden;
                btnStartTask.Visibility = Visibility.Visible;
                gridBlack.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Used to move the main window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mover_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                main.DragMove();
            }
        }

        /// <summary>
        /// TO Minimize setting window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMinimize_MouseUp(object sender, MouseButtonEventArgs e)
        {
            main.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Go back to the settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            main.opensettingsfromregscheduler();
        }

        /// <summary>
        /// If any time is selected/modified the set the speci time radio button to true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myCalendar_GotFocus(object sender, RoutedEventArgs e)
        {
            radioST.IsChecked = true;
        }

        /// <summary>
        /// If any time is selected/modified the set the speci time radio button to true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmclSpecificTime_GotFocus(object sender, RoutedEventArgs e)
        {
            radioST.IsChecked = true;
        }

        /// <summary>
        /// If any time is selected/modified the set the from now radio button to true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmclFormNow_GotFocus(object sender, RoutedEventArgs e)
        {
            radioFN.IsChecked = true;
        }

        /// <summary>
        /// If check box is checked then store value in registry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radio_Checked(object sender, RoutedEventArgs e)
        {
            rg.setValueInCurrentUser((sender as CheckBox).Name, "true");
        }

        /// <summary>
        /// If check box is unchecked then store value in registry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radio_Unchecked(object sender, RoutedEventArgs e)
        {
            rg.setValueInCurrentUser((sender as CheckBox).Name, "false");
        }

        /// <summary>
        /// If any time is selected/modified the set the daily radio button to true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmclDaily_GotFocus(object sender, RoutedEventArgs e)
        {
            radioDY.IsChecked = true;
        }

        /// <summary>
        /// Schedules the event of shutdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartTask_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //Get all the value of the properties
            specifictime = tmclSpecificTime.TimeControlerTime();
            dailytime = tmclDaily.TimeControlerTime();
            fromnawotime = tmclFormNow.TimeControlerTime();
            mycalanedertime = myCalendar.SelectedDate.ToString();

            //check which radio button is selected and get the radio button value
            if (radioST.IsChecked == true)
            {
                speciT = true;
                fromT = false;
                dailyT = false;
            }
            else if (radioFN.IsChecked == true)
            {
                speciT = false;
                fromT = true;
                dailyT = false;
            }
            else if (radioDY.IsChecked == true)
            {
                speciT = false;
                fromT = false;
                dailyT = true;
            }
            //Checks whether date and the modified time is the currrent date and time
            //if yes then product error on scheduling the shutdown event 
            string specificdatachk = "";
            if (mycalanedertime != "")
            {
                specificdatachk = Convert.ToDateTime(mycalanedertime).ToString("yyyy-MM-dd") + " " + specifictime;
            }
            //If date and time of any type is all ok then or not then set value as true and false as per the selection
            if ((mycalanedertime != "" && Convert.ToDateTime(specificdatachk) > DateTime.Now && radioST.IsChecked == true) || fromnawotime != "00:00" && radioFN.IsChecked == true || radioDY.IsChecked == true)
            {
                //show loading screen
                main.gridBlack.Visibility = Visibility.Visible;
                main.loaderimage.AutoStart = true;
                //since it is background worker hence it is used to get ui thread operation to background thread operation
                //set additional argument
                arg = null;
                if (radio.IsChecked == true) arg = "Run";
                else arg = "None";
                //Initialize background worker
                bgw = new BackgroundWorker();
                //Set scheduling queue
                bgw.DoWork += Bgw_DoWork;
                bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
                if (!bgw.IsBusy)
                    bgw.RunWorkerAsync();
            }
            else
                System.Windows.MessageBox.Show("Please select and fill schedule criteria with valid values.");
        }

        /// <summary>
        /// On ScheduleTask Process complete actions to be performed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Hide loader screen
            main.gridBlack.Visibility = Visibility.Hidden;
            main.loaderimage.AutoStart = false;
            //report a failed registration or registry write
            if (e.Error != null)
                System.Windows.MessageBox.Show(e.Error.Message);
            //after end of execution of queue update the ui to show the current task 
            //in setting panel
            setshutdowndash(arg);
        }

        /// <summary>
        /// Used to schedule the task
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {

            if (speciT)
            {
                DateTime d1 = Convert.ToDateTime(mycalanedertime);
                shs.scheduleForPerticularTime(d1.ToString("yyyy-MM-dd") + " " + specifictime, arg);
                rg.setValueInCurrentUser(arg, "1+" + d1.ToString("yyyy-MM-dd") + " " + specifictime);

            }
            else if (fromT)
            {
                string[] hm = fromnawotime.Split(':');
                DateTime dt = DateTime.Now;
                dt = dt.AddHours(Convert.ToDouble(hm[0]));
                dt = dt.AddMinutes(Convert.ToDouble(hm[1]));
                shs.scheduleForPerticularTime(dt.ToString(), arg);
                rg.setValueInCurrentUser(arg, "2+" + dt.ToString() + "+" + fromnawotime);
            }
            else if (dailyT)
            {
                shs.scheduleDaily(DateTime.Now.ToString("yyyy-MM-dd") + " " + dailytime, arg);
                rg.setValueInCurrentUser(arg, "3+" + dailytime);

            }
        }

        /// <summary>
        /// To cancel the current task
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (taskName != "")
            {
                //show loading screen
                main.gridBlack.Visibility = Visibility.Visible;
                main.loaderimage.AutoStart = true;
                //Init background worker
                bgwC = new BackgroundWorker();
                bgwC.DoWork += BgwC_DoWork;
                bgwC.RunWorkerCompleted += BgwC_RunWorkerCompleted;
                if (!bgwC.IsBusy)
                    bgwC.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Actions to be performed after completing execution of queue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BgwC_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Hide loading screen
            main.gridBlack.Visibility = Visibility.Hidden;
            main.loaderimage.AutoStart = false;
            //set ui to the scheduling panel will nwe set to default
            setshutdowndash(taskName);
        }

        /// <summary>
        /// To cancel the task
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BgwC_DoWork(object sender, DoWorkEventArgs e)
        {
            shs.removeTask(taskName);
            rg.deleteFromCurrentUserValue(taskName);
        }

        /// <summary>
        /// To update the scheduling ui with updated values for the active 
        /// scheduling event if exists
        /// </summary>
        /// <param name="item"></param>
        private void setshutdowndash(string item)
        {
            taskName = item;
            object value = rg.getValueFormCurrentUser(item);
            if (value != null)
            {
                string[] v = value.ToString().Split('+');
                if (v[0] != null && v[1] != null)
                {
                    DateTime result;
                    if (DateTime.TryParse(v[1], out result) && result < DateTime.Now && (v[0] == "1" || v[0] == "2"))
                    {
                        shs.removeTask(item);
                        rg.deleteFromCurrentUserValue(item);
                        setallradiobuttons();
                        isCancelVisible(false);

                        tmclDaily.timpickersetDefaultvalue();
                        tmclFormNow.timpickersetDefaultvalue();
                        tmclSpecificTime.timpickersetDefaultvalue();
                        myCalendar.SelectedDate = null;
                        lblRightSubHeader.Content = "No Tast Assigned";
                        lblRightSubHeader.Foreground = Brushes.Gray;
                    }
                    else
                    {
                        if (v[0] == "1")
                        {
                            radioST.IsChecked = true;
                            string[] st = v[1].Split(' ');
                            myCalendar.SelectedDate = Convert.ToDateTime(v[1]);
                            string[] t = st[1].Split(':');
                            string ss = "AM";
                            int h = Convert.ToInt32(t[0]);
                            if (h == 12)
                                ss = "PM";
                            if (h > 12)
                            {
                                ss = "PM";
                                h = h - 12;
                                t[0] = h < 10 ? "0" + h.ToString() : h.ToString();
                            }
                            tmclSpecificTime.setAllValuesToAllTextBoxes(t[0], t[1], ss);
                        }
                        else if (v[0] == "2" && v.Length == 3)
                        {
                            radioFN.IsChecked = true;
                            string[] t = v[2].Split(':');
                            tmclFormNow.setAllValuesToAllTextBoxes(t[0], t[1], "");
                        }
                        else if (v[0] == "3")
                        {
                            radioDY.IsChecked = true;
                            string[] t = v[1].Split(':');
                            string ss = "AM";
                            int h = Convert.ToInt32(t[0]);
                            if (h == 12)
                                ss = "PM";
                            if (h > 12)
                            {
                                ss = "PM";
                                h = h - 12;
                                t[0] = h < 10 ? "0" + h.ToString() : h.ToString();
                            }
                            tmclDaily.setAllValuesToAllTextBoxes(t[0], t[1], ss);
                        }
                        isCancelVisible(true);
                        lblRightSubHeader.Content = "Task Assinged";
                        lblRightSubHeader.Foreground = Brushes.Green;
                    }
                }



            }
            else
            {
                setallradiobuttons();
                isCancelVisible(false);

                tmclDaily.timpickersetDefaultvalue();
                tmclFormNow.timpickersetDefaultvalue();
                tmclSpecificTime.timpickersetDefaultvalue();
                myCalendar.SelectedDate = null;
                lblRightSubHeader.Content = "No Tast Assigned";
                lblRightSubHeader.Foreground = Brushes.Gray;
            }
        }
    }
}
