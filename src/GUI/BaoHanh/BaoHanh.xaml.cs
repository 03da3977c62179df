/*
 * Code-behind for a user control that only loads its XAML markup and has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using QLLinhKien.BLL;

namespace QLLinhKien.GUI.BaoHanh
{
    /// <summary>
    /// Interaction logic for baohanh.xaml
    /// </summary>
    public partial class BaoHanh : UserControl
    {
        public BaoHanh()
        {
            InitializeComponent();
        }
        

    }
}
