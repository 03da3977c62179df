/*
 * Code-behind for a window shared through Instance, in the same way as the other input windows:
 * Singleton reuses the open window, and Window_Closed clears the field so a new one is built next
 * time. On load, the window fills its grid with the product list.
 */
using System.Windows;
using System.Windows.Controls;
using QLLinhKien.BLL;

namespace QLLinhKien.GUI.KhuyenMai
{
    /// <summary>
    /// Interaction logic for KhuyenMaiInput.xaml
    /// </summary>
    public partial class KhuyenMaiInput : Window
    {
        MATHANG_BLL mathang = new MATHANG_BLL();
        public static KhuyenMaiInput Instance;
         public KhuyenMaiInput()
        {
            InitializeComponent();
           
        }

         public static KhuyenMaiInput Singleton()
        {
            if (Instance == null)
            {
                Instance = new KhuyenMaiInput();
            }
            return Instance;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            Instance = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid binds to the first table that MATHANG_BLL.load returns, so its column
            // headers are that query's aliases.
            dtgMatHang.ItemsSource = mathang.load().Tables[0].DefaultView;
        }
    }
}
