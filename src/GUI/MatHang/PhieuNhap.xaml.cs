using System.Windows;
using System.Windows.Controls;

namespace QLLinhKien.GUI.MatHang
{
    /// <summary>
    /// Interaction logic for PhieuNhap.xaml
    /// </summary>
    public partial class PhieuNhap : UserControl
    {
        public PhieuNhap()
        {
            InitializeComponent();
        }
    }
}
