/*
 * Handles the clicks of the support view. Clicking the call or email image copies the text of its
 * matching element to the clipboard, opens a "Copied" hint on that image and blanks the other
 * image's hint, so only the clicked image shows one. Each image then has its own DispatcherTimer,
 * which swaps its hint for a hidden, empty ToolTip one second later. The four hyperlink handlers
 * each pass a fixed web address to Process.Start.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Reg_Tuner.Support
{
    /// <summary>
    /// Interaction logic for Support.xaml
    /// </summary>
    public partial class Support : UserControl
    {

        /// <summary>
        /// There is one timer per image. Each is kept in a field so that the next click on that
        /// image can stop it and its own tick handler can stop it.
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcherTimerC;
        System.Windows.Threading.DispatcherTimer dispatcherTimerE;
        public Support()
        {
            InitializeComponent();
        }

        private void imgCall_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(txtbCall.Text);

            // The email image's current hint is closed and then replaced by an empty, hidden
            // ToolTip, so hovering that image shows nothing while the call hint is up.
            if (imgEmail.ToolTip is ToolTip l)
                l.IsOpen = false;

            imgEmail.ToolTip = new ToolTip { Content = "", IsOpen = false, Visibility = Visibility.Hidden };


            if (imgCall.ToolTip is ToolTip s)
                s.IsOpen = false;

            // IsOpen is set at creation, so the hint appears at once instead of waiting for a
            // hover.
            imgCall.ToolTip = new ToolTip { Content = "Copied", IsOpen = true };

            startTimeC();
        }

        private void imgEmail_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(txtbEmail.Text);  

            if (imgCall.ToolTip is ToolTip l)
                l.IsOpen = false;

            imgCall.ToolTip = new ToolTip { Content = "", IsOpen = false, Visibility = Visibility.Hidden };


            if (imgEmail.ToolTip is ToolTip s)
                s.IsOpen = false;

            imgEmail.ToolTip = new ToolTip { Content = "Copied", IsOpen = true };

            startTimeE();
        }


        void startTimeC()
        {
            // The hint closes after the one-second interval below. A timer from an earlier click
            // is stopped first, or its tick would stop only the new one and it would run on.
            if (dispatcherTimerC != null) dispatcherTimerC.Stop();
            dispatcherTimerC = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimerC.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimerC.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimerC.Start();
        }

        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so the image can be changed here directly.
        /// Stopping the timer first makes the hint close once instead of on every interval.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimerC.Stop();
            if (imgCall.ToolTip is ToolTip s)
                s.IsOpen = false;

            imgCall.ToolTip = new ToolTip { Content = "", IsOpen = false, Visibility = Visibility.Hidden };
        }

        void startTimeE()
        {
            // This follows the same lifetime rule as startTimeC but uses its own field and
            // handler, so a click on one image never cuts short the other image's countdown.
            if (dispatcherTimerE != null) dispatcherTimerE.Stop();
            dispatcherTimerE = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimerE.Tick += new EventHandler(dispatcherTimer_TickE);
            dispatcherTimerE.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimerE.Start();
        }

        void dispatcherTimer_TickE(object sender, EventArgs e)
        {
            dispatcherTimerE.Stop();
            if (imgEmail.ToolTip is ToolTip s)
                s.IsOpen = false;

            imgEmail.ToolTip = new ToolTip { Content = "", IsOpen = false, Visibility = Visibility.Hidden };
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The four link handlers differ only in the action value of the address they pass to
            // Process.Start.
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Headerhealp&software=Reg-Tuner");
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=homepage&software=Reg-Tuner");
        }

        private void Hyperlink_Click_2(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Headercontactus&software=Reg-Tuner");
        }

        private void Hyperlink_Click_3(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=Feedback&software=Reg-Tuner");
        }
    }
}
