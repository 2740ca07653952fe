/*
 * Lists startup entries in a grid and lets the user switch each one on or off.
 * loadforstartupmanager shows a loading overlay and runs str.getStartUpIssues on a
 * BackgroundWorker thread. When that finishes, the completed handler runs back on the UI thread,
 * copies str.listScannedResult into the grid and hides the overlay. After that, ticking or
 * clearing a row's checkbox passes that row's path, key, program and file to str.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Reg_Tuner.StartupManager
{
    /// <summary>
    /// Interaction logic for StartupManager.xaml
    /// </summary>
    public partial class StartupManager : UserControl
    {
        /// <summary>
        /// Created anew on each load. The worker thread calls into it, and the UI handlers then
        /// read from it and act through it.
        /// </summary>
        Classes.RegistryWorks str;
        BackgroundWorker bgw;

        public StartupManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call clears the grid and replaces both str and the worker, so rows from an earlier
        /// scan are dropped before the new scan starts.
        /// </summary>
        public void loadforstartupmanager()
        {
            isLoad(true);
            dataGrid.Items.Clear();        
            str = new Classes.RegistryWorks();
            bgw = new BackgroundWorker();
            bgw.DoWork += Bgw_DoWork;
            bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;

            if (!bgw.IsBusy)
                bgw.RunWorkerAsync();

        }

        /// <summary>
        /// Runs on the UI thread, so it can add to dataGrid directly. Each row is a new ListClass
        /// with six fields copied, so the grid never holds the objects in str.listScannedResult
        /// itself.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {    
            foreach (Classes.ListClass li in str.listScannedResult)
            {
                dataGrid.Items.Add(new Classes.ListClass
                {
                    check = li.check,
                    key = li.key,
                    program = li.program,
                    file = li.file,
                    publisher = li.publisher,
                    path = li.path
                });
            }

            isLoad(false);
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            str.getStartUpIssues();
        }
        

        /// <summary>
        /// Acts on the row whose checkbox was clicked. A checkbox that is not loaded yet is being
        /// bound to a new row, which is no user change, so nothing is written then.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            Classes.ListClass SelectedItemApprove = box.IsLoaded ? (Classes.ListClass)box.DataContext : null;
            if (SelectedItemApprove != null)
            {
                // addinstartup throws when the entry's Run key is missing or cannot be written.
                try
                {
                    str.addinstartup(SelectedItemApprove.path, SelectedItemApprove.key, SelectedItemApprove.program, SelectedItemApprove.file);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // The same IsLoaded guard as in CheckBox_Checked applies, so a box that is only being
            // bound to a row removes nothing.
            Classes.ListClass SelectedItemApprove = box.IsLoaded ? (Classes.ListClass)box.DataContext : null;
            if (SelectedItemApprove != null)
            {
                str.removeFromstartup(SelectedItemApprove.path, SelectedItemApprove.key, SelectedItemApprove.program, SelectedItemApprove.file);
            }

        }

        /// <summary>
        /// Shows the dimming grid and the loader while true and hides both while false. Hidden
        /// keeps their layout space.
        /// </summary>
        void isLoad(bool value)
        {
            if (value == true)
            {
                gridBlack.Visibility = Visibility.Visible;
                loaderimage.Visibility = Visibility.Visible;
                loaderimage.AutoStart = true;

            }
            else
            {
                gridBlack.Visibility = Visibility.Hidden;
                loaderimage.Visibility = Visibility.Hidden;
                loaderimage.AutoStart = false;
            }
        }
    }
}
