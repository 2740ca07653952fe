using System.Windows;
using System.Windows.Controls;

namespace Reg_Tuner.RegCleaner
{
    /// <summary>
    /// Interaction logic for RegCleaner.xaml
    /// </summary>
    public partial class RegCleaner : UserControl
    {
        main main = Application.Current.MainWindow as main;

        public RegCleaner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Scans the one category named by the button and cleans what it finds.
        /// </summary>
        private void btnClean_Click(object sender, RoutedEventArgs e)
        {
            main.ucResultReg.startOneCategoryScananddeltele((sender as Button).Name);
        }
    }
}
