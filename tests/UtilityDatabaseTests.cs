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
            Assert.Equal("MH0001", util.GenerateCode("MATHANG", "MaMH"));
        }

        [Fact]
        public void GenerateCode_FollowsTheLastCode()
        {
            StandIn.Exec("insert into KHACHHANG (MaKH, TenKH) values (@p0, @p1)", "KH0001", "An");
            string second = util.GenerateCode("KHACHHANG", "MaKH");
            StandIn.Exec("insert into KHACHHANG (MaKH, TenKH) values (@p0, @p1)", "KH0009", "Bình");
            string tenth = util.GenerateCode("KHACHHANG", "MaKH");
            StandIn.Exec("delete from KHACHHANG");
            Assert.Equal("KH0002", second);
            Assert.Equal("KH0010", tenth);
        }

        [Fact]
        public void CheckNameInput_TrueOnlyForAnExistingName()
        {
            Assert.True(util.CheckNameInput("Kingston", "NHASANXUAT"));
            Assert.False(util.CheckNameInput("Intel", "NHASANXUAT"));
        }
    }
}
