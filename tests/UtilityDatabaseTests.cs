/*
 * Checks the Utility methods that read the database: code generation, name lookups and the
 * promotion checks. Seed rows are written straight through StandIn.Exec and removed again, since
 * the database is shared with the other Database tests.
 */
using QLLinhKien.BLL;
using Xunit;

namespace QLLinhKien.Tests
{
    [Collection("Database")]
    public class UtilityDatabaseTests
    {
        Utility util = new Utility();

        [Fact]
        public void GenerateCode_EmptyTableGivesDefault()
        {
            // Holds only while MATHANG is empty, which relies on every other test deleting the
            // items it inserts.
            Assert.Equal("MH0001", util.GenerateCode("MATHANG", "MaMH"));
        }

        [Fact]
        public void GenerateCode_FollowsTheLastCode()
        {
            StandIn.Exec("insert into KHACHHANG (MaKH, TenKH) values (@p0, @p1)", "KH0001", "An");
            string second = util.GenerateCode("KHACHHANG", "MaKH");
            StandIn.Exec("insert into KHACHHANG (MaKH, TenKH) values (@p0, @p1)", "KH0009", "Bình");
            // KH0001 leads to KH0002, and after KH0009 comes KH0010: the number goes up by one and
            // keeps four digits.
            string tenth = util.GenerateCode("KHACHHANG", "MaKH");
            StandIn.Exec("delete from KHACHHANG");
            Assert.Equal("KH0002", second);
            Assert.Equal("KH0010", tenth);
        }

        [Fact]
        public void CheckNameInput_TrueOnlyForAnExistingName()
        {
            // Both names rely on the maker rows that the seed script creates.
            Assert.True(util.CheckNameInput("Kingston", "NHASANXUAT"));
            Assert.False(util.CheckNameInput("Intel", "NHASANXUAT"));
        }

        [Fact]
        public void GetName_FindsOnlyTheRowWithTheCode()
        {
            var rows = util.GetName("SX0002", "MaNSX", "NHASANXUAT").Tables[0].Rows;
            Assert.Equal(1, rows.Count);
            Assert.Equal("Kingston", rows[0][1]);
        }

        // Khuyến mãi trong tháng 12/2026: giảm giá và quà, chỉ giảm giá, chỉ quà, không có gì
        static void SeedKM()
        {
            StandIn.Exec("delete from KHUYENMAI");
            string sql = "insert into KHUYENMAI values (@p0, '2026-12-01', '2026-12-31', @p1, @p2)";
            StandIn.Exec(sql, "MH0201", 10.0, "Chuột");
            StandIn.Exec(sql, "MH0202", 15.0, "");
            StandIn.Exec(sql, "MH0203", 0.0, "Lót chuột");
            StandIn.Exec(sql, "MH0204", 0.0, "");
        }

        [Fact]
        public void CheckDateKM_TellsBothDiscountGiftOrNone()
        {
            SeedKM();
            // Expected codes are 3 for discount and gift, 1 for discount only, 2 for gift only,
            // and 0 for neither or for a date outside the period. A 0 discount or an empty gift
            // counts as none.
            Assert.Equal(3, util.CheckDateKM("2026-12-24", "MH0201"));
            Assert.Equal(1, util.CheckDateKM("2026-12-24", "MH0202"));
            Assert.Equal(2, util.CheckDateKM("2026-12-24", "MH0203"));
            Assert.Equal(0, util.CheckDateKM("2026-12-24", "MH0204"));
            Assert.Equal(0, util.CheckDateKM("2027-01-05", "MH0201"));
        }

        [Fact]
        public void GetValueKM_GivesTheDiscount()
        {
            SeedKM();
            Assert.Equal("15", util.GetValueKM("2026-12-24", 3, "MH0202"));
        }
    }
}
