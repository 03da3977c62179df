/*
 * Code-behind for a window shared through a static field. Singleton creates a window only when
 * Instance is null and otherwise returns the existing one. Window_Closed clears the field so the
 * next call builds a fresh window.
 */
using System.Windows;
using System.Windows.Controls;

namespace QLLinhKien.GUI.KhachHang
{
    /// <summary>
    /// Interaction logic for KhachHangInput.xaml
    /// </summary>
    public partial class KhachHangInput : Window
    {
        public static KhachHangInput Instance;
        public KhachHangInput()
        {
            InitializeComponent();
        }
        public static KhachHangInput Singleton()
        {
            if (Instance == null)
            {
                Instance = new KhachHangInput();
            }
            return Instance;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // A closed WPF Window cannot be shown again, so the stale reference has to be dropped
            // here.
            Instance = null;
        }
    }
}
