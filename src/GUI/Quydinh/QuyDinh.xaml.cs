using System.Windows;
using System.Windows.Controls;

namespace QLLinhKien.GUI.Quydinh
{
    /// <summary>
    /// Interaction logic for QuyDinh.xaml
    /// </summary>
    public partial class QuyDinh : UserControl
    {
        public QuyDinh()
        {
            InitializeComponent();
            
        }
    }
}
