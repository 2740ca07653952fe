using System.Windows;
using System.Windows.Controls;

namespace Reg_Tuner.Progressbar
{
    /// <summary>
    /// Interaction logic for Progressbar.xaml
    /// </summary>
    public partial class Progressbar : UserControl
    {
        main main = Application.Current.MainWindow as main;

        public Progressbar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops the running scan or clean; its completed handler then shows what was done.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            main.ucResultReg.cancelProcess();
        }
    }
}
