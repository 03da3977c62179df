/*
 * Main window whose three buttons each open one input window (MatHang, KhachHang or KhuyenMai),
 * taking the instance from that window class's static Singleton() method and calling Show on it.
 */
using System.Windows;

namespace QLLinhKien.GUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnMatHang_Click(object sender, RoutedEventArgs e)
        {
            MatHang.MatHangInput.Singleton().Show();
        }

        private void btnKhachHang_Click(object sender, RoutedEventArgs e)
        {
            KhachHang.KhachHangInput.Singleton().Show();
        }

        private void btnKhuyenMai_Click(object sender, RoutedEventArgs e)
        {
            KhuyenMai.KhuyenMaiInput.Singleton().Show();
        }
    }
}
