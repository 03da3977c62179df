using System.Data;
using System.Data.SqlClient;
using System.Linq;
using QLLinhKien.BLL;
using QLLinhKien.DAL;
using Xunit;

namespace QLLinhKien.Tests
{
    /// <summary>
    /// Joining the Database collection makes the StandIn fixture start the server once, and xUnit
    /// then runs these tests one at a time together with the other database tests.
    /// </summary>
    [Collection("Database")]
    public class MatHangTests
    {
        MATHANG_BLL mathang = new MATHANG_BLL();
        Utility util = new Utility();

        void Insert(string mamh, string tenmh)
        {
            mathang.insertMH(mamh, "LH0001", tenmh, "SX0001", "150000", "180000", "10", "12", "PV0001");
        }

        static string Row(DataSet ds)
        {
            return string.Join("|", ds.Tables[0].Rows[0].ItemArray);
        }

        [Fact]
        public void Load_ShowsItemWithTypeMakerAndCountryNames()
        {
            Insert("MH0101", "Chuột quang");
            DataSet ds = mathang.load();
            mathang.deleteMH("MH0101");
            // Expects the codes LH0001, SX0001 and PV0001 to be shown as the names Bo mạch chủ,
            // Asus and Việt Nam, with the country last.
            Assert.Equal("MH0101|Chuột quang|Bo mạch chủ|Asus|150000|180000|10|12|Việt Nam", Row(ds));
        }

        [Fact]
        public void InsertMH_StoresEachBoxInItsColumn()
        {
            mathang.insertMH("MH0102", "LH0002", "Ổ cứng 1TB", "SX0003", "900000", "1100000", "5", "24", "PV0002");
            DataSet ds = util.GetName("MH0102", "MaMH", "MATHANG");
            mathang.deleteMH("MH0102");
            Assert.Equal("MH0102|Ổ cứng 1TB|LH0002|SX0003|900000|1100000|5|24|PV0002", Row(ds));
        }

        [Fact]
        public void UpdateMH_ChangesTheCodeOfThePreviousRow()
        {
            Insert("MH0103", "Chuột");
            // The first code picks the row and the second is its new code, so MH0103 must vanish
            // and MH0104 must appear with every new value.
            mathang.updateMH("MH0103", "MH0104", "LH0003", "RAM 8GB", "SX0002", "400000", "500000", "8", "36", "PV0003");
            int left = util.GetName("MH0103", "MaMH", "MATHANG").Tables[0].Rows.Count;
            DataSet ds = util.GetName("MH0104", "MaMH", "MATHANG");
            mathang.deleteMH("MH0104");
            Assert.Equal(0, left);
            Assert.Equal("MH0104|RAM 8GB|LH0003|SX0002|400000|500000|8|36|PV0003", Row(ds));
        }

        [Fact]
        public void DeleteMH_RemovesTheRow()
        {
            Insert("MH0105", "Loa");
            mathang.deleteMH("MH0105");
            Assert.Empty(util.GetName("MH0105", "MaMH", "MATHANG").Tables[0].Rows);
        }

        [Fact]
        public void InsertMH_FailingProcedureLeavesLaterWritesWorking()
        {
            Insert("MH0109", "Quạt");
            // A duplicate code and a batch on a missing table must each throw SqlException, and
            // the delete that follows must still take effect on the same database.
            Assert.Throws<SqlException>(() => Insert("MH0109", "Quạt"));
            Assert.Throws<SqlException>(() => new GetData().RunSql("delete from KHONGCO"));
            mathang.deleteMH("MH0109");
            Assert.Empty(util.GetName("MH0109", "MaMH", "MATHANG").Tables[0].Rows);
        }

        [Fact]
        public void SearchMaMH_FindsByPartOfTheCode()
        {
            Insert("MH0106", "Bàn phím");
            DataSet ds = mathang.SearchMaMH("0106");
            mathang.deleteMH("MH0106");
            // Search rows have eight columns: those of load without the country name.
            Assert.Equal("MH0106|Bàn phím|Bo mạch chủ|Asus|150000|180000|10|12", Row(ds));
        }

        [Fact]
        public void SearchTenMH_FindsByName_NoMatchIsEmpty()
        {
            Insert("MH0107", "Tai nghe Sony");
            Insert("MH0108", "Webcam");
            // Mixed-case 'tai NGHE' must find 'Tai nghe Sony' only, not the Webcam row.
            DataSet found = mathang.SearchTenMH("tai NGHE");
            DataSet none = mathang.SearchTenMH("không có");
            mathang.deleteMH("MH0107");
            mathang.deleteMH("MH0108");
            Assert.Equal(new[] { "MH0107" }, found.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            Assert.Empty(none.Tables[0].Rows);
        }

        [Fact]
        public void GetDataSet_BadSqlThrowsSqlException()
        {
            Assert.Throws<SqlException>(() => new GetData().GetDataSet("select * from KHONGCO"));
        }
    }
}
