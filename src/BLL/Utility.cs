/*
 * Shared business-layer helpers: value conversion and hashing, case-insensitive substring search
 * over a table, formatting of names, money and dates, promotion lookups and generation of the next
 * sequential code for a table. All lookups go through one GetData instance, and several store
 * their result in the shared ds field. GetIndex relies on CompareString to test each row.
 * CheckDateKM and GetValueKM run the same promotion query, and GetValueKM reads row 0 without
 * checking, so it fits only after CheckDateKM has returned a nonzero value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using QLLinhKien.DAL;
using System.Text.RegularExpressions;

namespace QLLinhKien.BLL
{
    class Utility
    {
        #region Các xử lý kiểu dữ liệu
        /// <summary>
        /// Any exception gives 0, so "abc", null and "0" all return 0. Convert.ChangeType parses
        /// with the current culture.
        /// </summary>
        public float ConvertToFloat(string str)
        {
            float kq;
            try
            {
                kq = (float)Convert.ChangeType(str, typeof(float));
            }
            catch
            {
                kq = 0;
            }
            return kq;
        }
        /// <summary>
        /// Returns the Base64 form of the MD5 hash of the UTF-16 bytes. The hash is one-way and
        /// always 16 bytes, so the result is always 24 characters.
        /// </summary>
        public string Encrypt(string strEncrypt)
        {
            //khai báo biến UnicodeEncoding
            UnicodeEncoding UE = new UnicodeEncoding();
            //khai báo biến data
            byte[] data = UE.GetBytes(strEncrypt);
            //khai báo biến MCSP
            MD5CryptoServiceProvider MCSP = new MD5CryptoServiceProvider();
            //Tính toán chuỗi mã hóa
            data = MCSP.ComputeHash(data);
            //Trả về kiểu string
            return (Convert.ToBase64String(data));
        }
        #endregion
        GetData getData = new GetData();
        DataSet ds = new DataSet();

        #region Xử lý trong phần Tìm kiếm
        /// <summary>
        /// Table is inserted into the SQL text as given, and cot picks the column to test. Each
        /// matching row adds its column-0 value, quoted and with quotes doubled, ready for an IN
        /// list. For example, chuoi "ram" matches a column value "Ram DDR4".
        /// </summary>
        public List<string> GetIndex(string chuoi, string Table, int cot)
        {
            List<string> ls = new List<string>();
            string sql = "select * from " + Table;
            ds = getData.GetDataSet(sql);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (CompareString(chuoi, ds.Tables[0].Rows[i][cot].ToString()))
                    ls.Add("'" + ds.Tables[0].Rows[i][0].ToString().Replace("'", "''") + "'");
            }
            return ls;
        }
        /// <summary>
        /// Regex.Escape turns the pattern into a literal, so after ToUpper on both sides this is a
        /// case-insensitive contains test. An empty ChuoiCon matches everything. A null on either
        /// side throws inside the try, and the catch returns false.
        /// </summary>
        public bool CompareString(string ChuoiCon, string ChuoiCha)
        {
            try
            {
                //Khởi tạo biến Regex
                string Pattern_ = Regex.Escape(ChuoiCon.ToUpper());
                Regex rg = new Regex(Pattern_);
                if (rg.IsMatch(ChuoiCha.ToUpper()))
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Xử lý khi nhập vào QL KM
        /// <summary>
        /// Capitalises the first letter of each word. Tracing "nguyen van a": lst1 collects N, V
        /// and A by cutting the string after each space. Splitting "guyen van a" on a space
        /// followed by one word character gives "guyen", "an" and "". Joining these gives "Nguyen
        /// Van A". An empty or null input throws inside the try, and the catch returns "".
        /// </summary>
        public string Standardization(string str)
        {
            try
            {
                str = str.Trim();
                //Chuoi cha
                string Chuoi1 = str.ToLower();
                //Chuoi con
            
                string Chuoi2 = " [\\w-;]"; 
                List<string> lst1 = new List<string>();
                //Cắt xâu con đầu bằng hàm Substring
                 lst1.Add(Chuoi1[0].ToString().ToUpper());
                for (int i = 0; i < Chuoi1.Length; i++)
                {
                    if (Chuoi1[i].ToString() == " ")
                    {
                        Chuoi1 = Chuoi1.Substring(i).Trim();
                          lst1.Add(Chuoi1[0].ToString().ToUpper());
                          // Setting i to 0 restarts the scan on the shortened string. The loop's
                          // i++ then starts at index 1, which is fine because index 0 is never a
                          // space after Trim.
                          i = 0;
                    }
                }
                string result = str.Substring(1).ToLower();
                Regex rg = new Regex(Chuoi2);
                string[] arrStr = rg.Split(result);
                string kq = "";
                for (int j = 0; j < lst1.Count; j++)
                    kq = kq + lst1[j] + arrStr[j] +" ";
                return kq.Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Only the first matching row is examined. The result is 3 when column 3 is not "0" and
        /// column 4 is not empty, 1 when only column 3 qualifies, 2 when only column 4 qualifies,
        /// and 0 otherwise or when no row matches.
        /// </summary>
        public int CheckDateKM(string today, string MaMH)
        {
            string sql = "select * from KHUYENMAI where MaMH = '"+(MaMH ?? "").Replace("'", "''")+"' and NgayBatDau <= '"+(today ?? "").Replace("'", "''")+"' and '"+(today ?? "").Replace("'", "''")+"' <= NgayKetThuc";
            DataTable temp = new DataTable();
            temp = getData.GetDataSet(sql).Tables[0];
            if(temp.Rows.Count >0 && temp.Rows[0][3].ToString() != "0" && temp.Rows[0][4].ToString() != "")
                return 3;
            else if(temp.Rows.Count >0 && temp.Rows[0][3].ToString() != "0" )
                return 1;
            else if(temp.Rows.Count >0 && temp.Rows[0][4].ToString() != "")
                return 2;
           else return 0;
        }
        /// <summary>
        /// Returns column i of the first current promotion row. When no row matches, Rows[0]
        /// throws.
        /// </summary>
        public string GetValueKM(string today, int i, string MaMH)
        {
            string sql = "select * from KHUYENMAI where MaMH = '"+(MaMH ?? "").Replace("'", "''")+"' and NgayBatDau <= '"+(today ?? "").Replace("'", "''")+"' and '"+(today ?? "").Replace("'", "''")+"' <= NgayKetThuc";
            DataTable temp = new DataTable();
            temp = getData.GetDataSet(sql).Tables[0];
            return temp.Rows[0][i].ToString();
        }
     #endregion
        #region Xử lí sinh Id Tự động
        /// <summary>
        /// Takes the highest existing code in text order, treats the first two characters as the
        /// prefix and the rest as a number, adds 1 and keeps four digits. For example, "MH0009"
        /// gives 10, padded to "00010", and the last four characters give "MH0010". Only the listed
        /// tables get a starting code when they are empty.
        /// </summary>
        public string GenerateCode(string strTable, string strColumnName)
        {
            string sql = "SELECT TOP 1 [" + strColumnName + "] FROM " + strTable + " ORDER BY [" + strColumnName + "] DESC";
            DataTable temp = new DataTable();
            temp = getData.GetDataSet(sql).Tables[0];
            string strCode;
            int r;
            string strKq;
            if (temp.Rows.Count == 0)
            {
                switch (strTable)
                {
                    case "KHACHHANG":
                        strCode = "KH0001";
                        return strCode;
                    case "NHANVIEN":
                        strCode = "NV0001";
                        return strCode;
                    case "NHASANXUAT":
                        strCode = "SX0001";
                        return strCode;
                    case "LOAIHANG":
                        strCode = "LH0001";
                        return strCode;
                    case "PHIEUNHAP":
                        strCode = "PN0001";
                        return strCode;
                    case "PHIEUXUAT":
                        strCode = "PX0001";
                        return strCode;
                    case "NUOCSX":
                        strCode = "PV0001";
                        return strCode;
                    case "MATHANG":
                        strCode = "MH0001";
                        return strCode;
                }
            }

            strCode = temp.Rows[0][0].ToString();
            strCode.Trim();
            string phanso = (Convert.ToInt32(strCode.Substring(2)) + 1).ToString();
            string phanchu = strCode.Substring(0, 2);
            string phanso2 = "000" + phanso;
            // r is the start of the last four characters of the padded number.
            r = phanso2.Length - 4;
            strKq = phanchu + phanso2.Substring(r);
            return strKq;
        }
      #endregion
        #region Kiểm tra nhập trùng cho Thêm
        /// <summary>
        /// Exact, case-sensitive comparison against column 1 of every row in Table.
        /// </summary>
        public bool CheckNameInput(string s, string Table)
        {
            string sql = "select * from " + Table;
            DataSet ds1 = new DataSet();
            ds1 = getData.GetDataSet(sql);
            for (int k = 0; k < ds1.Tables[0].Rows.Count; k++)
            {
                if (s.Equals(ds1.Tables[0].Rows[k][1].ToString()))
                    return true;
            }
            return false;
        }
        #endregion
        #region CheckName Sửa
        /// <summary>
        /// Same test as CheckNameInput, applied to a DataSet the caller already holds.
        /// </summary>
        public bool CheckNamePower(string s, DataSet ds)
        {
            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
            {
                if (s.Equals(ds.Tables[0].Rows[k][1].ToString()))
                    return true;
            }
            return false;
        }
        #endregion
        public DataSet GetName(string key, string Ma_, string Table)
        {
            // The key is escaped, but Table and Ma_ are inserted into the SQL as given.
            string sql = "select * from "+Table+" where "+Ma_+" ='" + (key ?? "").Replace("'", "''") + "'";
            ds = getData.GetDataSet(sql);
            return ds;
        }
        #region Xử lý chuỗi tiền
        /// <summary>
        /// Drops everything after the first '.' and rounds up to the next hundred. For example,
        /// "12345.6" becomes "12345", its ending "45" is not "00", so 123 + 1 = 124 and the result
        /// is "12400". Fewer than three digits always gives "100".
        /// </summary>
        public string RoundedMoney(string strNumChain)
        {
            string[] a = strNumChain.Split('.');
            if (a[0].Length >= 3)
            {
                if (a[0].Substring(a[0].Length - 2, 2) == "00")
                    return a[0];
                else
                {
                    a[0] = (double.Parse(a[0].Substring(0, a[0].Length - 2)) + 1).ToString();
                    return a[0] + "00";
                }
            }
            else
            {
                return "100";
            }
        }
        /// <summary>
        /// Removes every comma, so "1,234,500" becomes "1234500".
        /// </summary>
        public string RemoveComma(string strNumChain)
        {
            string[] a = strNumChain.Split(',');
            string x = "";
            foreach (string s in a)
            {
                x += s;
            }
            return x;
        }
        #endregion
        #region chuyển Format Ngày dd/mm/yyyy ---> mm/dd/yyyy
        public string ConverDateFormat(string strDate)
        {
            string[] arStr = new string[3];
            arStr = strDate.Split('/');
            // Swaps the first two '/'-separated parts, so "a/b/c" becomes "b/a/c". Fewer than
            // three parts throws IndexOutOfRangeException.
            return arStr[1] + "/" + arStr[0] + "/" + arStr[2];
        } 
        #endregion
      
    }
}
