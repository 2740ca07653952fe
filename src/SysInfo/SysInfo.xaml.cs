using System.Windows.Controls;

namespace Reg_Tuner.SysInfo
{
    /// <summary>
    /// Interaction logic for SysInfo.xaml; main fills the labels once it has read the hardware.
    /// </summary>
    public partial class SysInfo : UserControl
    {
        public SysInfo()
        {
            InitializeComponent();
        }
    }
}
