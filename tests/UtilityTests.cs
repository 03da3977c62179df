/*
 * Checks the Utility helpers that work on strings, numbers and DataSets alone, so unlike the other
 * test classes this one needs no database collection.
 */
using System.Data;
using QLLinhKien.BLL;
using Xunit;

namespace QLLinhKien.Tests
{
    public class UtilityTests
    {
        Utility util = new Utility();

        [Fact]
        public void Standardization_CapitalisesEachWord_EmptyGivesEmpty()
        {
            Assert.Equal("Nguyễn Văn An", util.Standardization("nguyễn VĂN an"));
            Assert.Equal("", util.Standardization(""));
        }

        [Fact]
        public void RoundedMoney_KeepsHundreds_RoundsUpOthers_ShortIsHundred()
        {
            Assert.Equal("123400", util.RoundedMoney("123400"));
            // Anything not already a whole hundred rounds up to the next one: 123456.78 becomes
            // 123500 and 50 becomes 100, while 123400 stays as it is.
            Assert.Equal("123500", util.RoundedMoney("123456.78"));
            Assert.Equal("100", util.RoundedMoney("50"));
        }

        [Fact]
        public void RemoveComma_JoinsTheGroups()
        {
            Assert.Equal("1234567", util.RemoveComma("1,234,567"));
        }

        [Fact]
        public void ConverDateFormat_SwapsDayAndMonth()
        {
            Assert.Equal("12/24/2026", util.ConverDateFormat("24/12/2026"));
        }

        [Fact]
        public void ConvertToFloat_ParsesOrGivesZero()
        {
            Assert.Equal(12.5f, util.ConvertToFloat("12.5"));
            // Text that is not a number gives 0 instead of throwing.
            Assert.Equal(0f, util.ConvertToFloat("abc"));
        }

        [Fact]
        public void Encrypt_IsBase64OfMd5OfUtf16()
        {
            // Pins the exact output string for admin, so any change to the hash or the text
            // encoding shows up here.
            Assert.Equal("GaKFQUS2Oo92F6byJQGbEg==", util.Encrypt("admin"));
        }

        [Fact]
        public void CheckNamePower_LooksAtTheNameColumn()
        {
            var ds = new DataSet();
            DataTable t = ds.Tables.Add();
            t.Columns.Add();
            t.Columns.Add();
            t.Rows.Add("MH0001", "Chuột");
            Assert.True(util.CheckNamePower("Chuột", ds));
            // Only the second column is compared: MH0001 sits in the first column and gives false.
            Assert.False(util.CheckNamePower("MH0001", ds));
        }
    }
}
