using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace Reg_Tuner.Alert
{
    /// <summary>
    /// Warns before a scheduled power action: it counts down, then carries the action out, unless
    /// it is cancelled first.
    /// </summary>
    public partial class Alert : Window
    {
        string action;
        int seconds = 30;
        DispatcherTimer dispatcherTimer;

        public Alert(string action)
        {
            InitializeComponent();
            this.action = action;
            txtAction.Text = "Scheduled " + action + " of this computer.";
            btnNow.Content = action + " Now";
            showCountdown();
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }

        private void showCountdown()
        {
            txtCountdown.Text = action + " in " + seconds + " seconds.";
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            seconds--;
            showCountdown();
            if (seconds <= 0)
                act();
        }

        private void btnNow_Click(object sender, RoutedEventArgs e)
        {
            act();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Stop();
            Close();
        }

        /// <summary>
        /// Carries the action out through Windows' own commands.
        /// </summary>
        private void act()
        {
            dispatcherTimer.Stop();
            try
            {
                string file = "shutdown.exe", arguments = "";
                switch (action)
                {
                    case "Shutdown":
                        arguments = "/s /t 0";
                        break;
                    case "Restart":
                        arguments = "/r /t 0";
                        break;
                    // Log off and hibernate take no time-out.
                    case "Logg Off":
                        arguments = "/l";
                        break;
                    case "Hibernate":
                        arguments = "/h";
                        break;
                    case "Lock":
                        file = "rundll32.exe";
                        arguments = "user32.dll,LockWorkStation";
                        break;
                    case "Sleep":
                        System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, false, false);
                        break;
                }
                if (arguments != "")
                    Process.Start(new ProcessStartInfo(file, arguments) { CreateNoWindow = true, UseShellExecute = false });
            }
            catch (Exception ex)
            {
                main.createLog(ex.Message);
            }
            Close();
        }
    }
}
