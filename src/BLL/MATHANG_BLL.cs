/*
 * Builds SQL text and stored-procedure parameter arrays for the product table MATHANG and passes
 * them to GetData. Reads come back as DataSets whose columns carry display aliases. SearchTenMH
 * first asks Utility.GetIndex for the codes of rows whose column 1 contains the key, then puts
 * those quoted codes into an IN list. Each read stores its result in the shared ds field before
 * returning it, so every call overwrites that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using QLLinhKien.DAL;

namespace QLLinhKien.BLL
{
    class MATHANG_BLL
    {
        GetData getData = new GetData();
        DataSet ds = new DataSet();
        Utility util = new Utility();
        public DataSet load()
        {
            // The join is written as WHERE conditions, so a product with no matching type,
            // producer or country row is left out of the result.
            string sql = "select MATHANG.MaMH as [Mã Mặt Hàng], MATHANG.TenMH as [Tên Mặt Hàng], LOAIHANG.TenLoai as [Tên Loại], NHASANXUAT.TenNSX as [Tên Nhà Sản Xuất], MATHANG.GiaMua as [Giá Nhập], MATHANG.GiaBan as [Giá Bán], MATHANG.Thue as [Thuế], MATHANG.TGBaohanh as [Bảo Hành (Tháng)], NUOCSX.TenNuocSX as [Tên Nước Sản Xuất] from MATHANG, NHASANXUAT, LOAIHANG, NUOCSX where MATHANG.MaLoai = LOAIHANG.MaLoai and MATHANG.MaNSX = NHASANXUAT.MaNSX and MATHANG.MaNuocSX = NUOCSX.MaNuocSX";
            ds = getData.GetDataSet(sql);
            return ds;
        }
        public void insertMH(string mamh, string maloai, 
                            string tenmh, string mansx,
                            string giamua, string giaban, 
                            string thue, string tgbaohanh, string manuocsx)
        {
            SqlParameter[] sp = new SqlParameter[9];
            sp[0] = new SqlParameter("@mamh", mamh);
            sp[1] = new SqlParameter("@maloai", maloai);
            sp[2] = new SqlParameter("@tenmh", tenmh);
            sp[3] = new SqlParameter("@mansx", mansx);
            sp[4] = new SqlParameter("@giamua", giamua);
            sp[5] = new SqlParameter("@giaban", giaban);
            // Only the tax value is parsed on the client, using the current culture, so a
            // non-numeric tax string throws FormatException before the procedure runs.
            sp[6] = new SqlParameter("@thue", float.Parse(thue));
            sp[7] = new SqlParameter("@tgbaohanh", tgbaohanh);
            sp[8] = new SqlParameter("@manuocsx", manuocsx);
            getData.MyExecuteNonQuery("insertMH", sp);
        }

        public void updateMH(string _prev, string mamh, string maloai,
                            string tenmh, string mansx,
                            string giamua, string giaban,
                            string thue, string tgbaohanh, string manuocsx)
        {
            // The old code goes into slot 0 and is filled last. SqlClient sends stored-procedure
            // parameters by name, so the order of the array does not matter. @mamh_prev identifies
            // the row, which lets @mamh give it a new code.
            SqlParameter[] sp = new SqlParameter[10];
            sp[1] = new SqlParameter("@mamh", mamh);
            sp[2] = new SqlParameter("@maloai", maloai);
            sp[3] = new SqlParameter("@tenmh", tenmh);
            sp[4] = new SqlParameter("@mansx", mansx);
            sp[5] = new SqlParameter("@giamua", giamua);
            sp[6] = new SqlParameter("@giaban", giaban);
            sp[7] = new SqlParameter("@thue", float.Parse(thue));
            sp[8] = new SqlParameter("@tgbaohanh", tgbaohanh);
            sp[9] = new SqlParameter("@manuocsx", manuocsx);
            sp[0] = new SqlParameter("@mamh_prev", _prev);
            getData.MyExecuteNonQuery("updateMH", sp);
        }

        public void deleteMH(string mamh)
        {
            SqlParameter[] sp = new SqlParameter[1];
            sp[0] = new SqlParameter("@mamh", mamh);
            getData.MyExecuteNonQuery("deleteMH", sp);
        }

        public DataSet SearchMaMH(string key)
        {
            // Quotes in key are doubled so it stays inside the LIKE literal. A null key becomes
            // empty, and '%%' then matches every code.
            string sql = "select MH.MaMH as [Mã Mặt Hàng], MH.TenMH as [Tên Mặt Hàng], LOAI.TenLoai as [Tên Loại], NSX.TenNSX as [Tên Nhà Sản Xuất], MH.GiaMua as [Giá Nhập], MH.GiaBan as [Giá Bán], MH.Thue as [Thuế], MH.TGBaohanh as [Bảo Hành (Tháng)] from MATHANG MH, NHASANXUAT NSX, LOAIHANG LOAI where MH.MaLoai = LOAI.MaLoai and MH.MaNSX = NSX.MaNSX and MaMH like '%" + (key ?? "").Replace("'", "''") + "%'";
            ds = getData.GetDataSet(sql);
            return ds;
        }

        public DataSet SearchTenMH(string key)
        {
            List<string> list = new List<string>();
            // GetIndex returns codes already wrapped in quotes with inner quotes doubled, for
            // example 'MH0001' and 'MH0003'.
            list = util.GetIndex(key, "MATHANG", 1);
            string chuoi = "";
            // The first pass takes list[0] and later passes append a comma and list[i], giving
            // 'MH0001','MH0003' for that example.
            for (int i = 0; i < list.Count; i++)
            {
                if (chuoi == "")
                    chuoi = list[0];
                else
                    chuoi = chuoi + "," + list[i];
            }
            string sql = "select MH.MaMH as [Mã MH], MH.TenMH as [Tên Mặt Hàng], LOAI.TenLoai as [Tên Loại], NSX.TenNSX as [Tên Nhà Sản Xuất], MH.GiaMua as [Giá Nhập], MH.GiaBan as [Giá Bán], MH.Thue as [Thuế], MH.TGBaohanh as [Bảo Hành (Tháng)] from MATHANG MH, NHASANXUAT NSX, LOAIHANG LOAI where MH.MaLoai = LOAI.MaLoai and MH.MaNSX = NSX.MaNSX and MaMH in (" + chuoi + ")";
            // When nothing matches, chuoi is empty and "in ()" is a SQL syntax error. The catch
            // then runs the same select filtered on a code equal to a single space, which returns
            // the same columns.
            try
            {
                ds = getData.GetDataSet(sql);
            }
            catch
            {
                ds = getData.GetDataSet("select MH.MaMH as [Mã MH], MH.TenMH as [Tên Mặt Hàng], LOAI.TenLoai as [Tên Loại], NSX.TenNSX as [Tên Nhà Sản Xuất], MH.GiaMua as [Giá Nhập], MH.GiaBan as [Giá Bán], MH.Thue as [Thuế], MH.TGBaohanh as [Bảo Hành (Tháng)] from MATHANG MH, NHASANXUAT NSX, LOAIHANG LOAI where MH.MaLoai = LOAI.MaLoai and MH.MaNSX = NSX.MaNSX and MaMH =' '");
            }

            return ds;
        }
    }    
}
