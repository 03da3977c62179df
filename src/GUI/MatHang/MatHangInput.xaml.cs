/*
 * Code-behind for the window that adds a product. It is shared through Instance, and Window_Closed
 * clears the field. On save, the handler checks that every field is filled and rejects a product
 * name that already exists in MATHANG. It then generates the next MATHANG code and sends the
 * text-box values to MATHANG_BLL.insertMH, which calls the insertMH stored procedure. The window
 * closes after a successful save or on cancel.
 */
using System.Windows;
using System.Windows.Controls;
using QLLinhKien.BLL;

namespace QLLinhKien.GUI.MatHang
{
    /// <summary>
    /// Interaction logic for MatHangInput.xaml
    /// </summary>
    public partial class MatHangInput : Window
    {
        MATHANG_BLL mathang = new MATHANG_BLL();
        Utility util = new Utility();
        public static MatHangInput Instance;
        public MatHangInput()
        {
            InitializeComponent();
        }
        public static MatHangInput Singleton()
        {
            if (Instance == null)
            {
                Instance = new MatHangInput();
            }
            return Instance;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            Instance = null;
        }

        private void btnHuy_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnLuu_Click(object sender, RoutedEventArgs e)
        {
            if (txtTenMatHang.Text == "" || txtNuocSanXuat.Text == "" || txtNhaSanXuat.Text == "" || txtLoaiHang.Text == "" || txtGiaMua.Text == "" || txtGiaBan.Text == "" || txtThoiGianBH.Text == "" || txtThue.Text == "")
            {
                MessageBox.Show("Lỗi nhập liệu! Đề nghị nhập lại", "Thông Báo");
                return;
            }
            // The duplicate test is an exact, case-sensitive match against column 1 of every
            // MATHANG row, so a name that differs only in case or spacing passes.
            if (util.CheckNameInput(txtTenMatHang.Text, "MATHANG"))
            {
                MessageBox.Show("Tên mặt hàng đã tồn tại! Đề nghị nhập lại", "Thông Báo");
                return;
            }
            // The code comes from the current highest MaMH, so MH0012 leads to MH0013.
            string mamh = util.GenerateCode("MATHANG", "MaMH");
            // The text of the type, producer and country boxes is sent as @maloai, @mansx and
            // @manuocsx. The tax box is parsed with float.Parse inside insertMH, so a non-numeric
            // value throws here before the success message appears.
            mathang.insertMH(mamh, txtLoaiHang.Text, txtTenMatHang.Text, txtNhaSanXuat.Text, txtGiaMua.Text, txtGiaBan.Text, txtThue.Text, txtThoiGianBH.Text, txtNuocSanXuat.Text);
            MessageBox.Show("Lưu thành công!", "Thông Báo");
            this.Close();
        }
    }
}
