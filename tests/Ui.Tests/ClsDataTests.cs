/*
 * Checks clsData after FillProdInfo and FillBlockInfo for periods 1 to 4: the per-product block
 * byte and the product numbering.
 */
using Jalbevel;
using Xunit;

namespace Ui.Tests
{
    public class ClsDataTests
    {
        static clsData Filled()
        {
            var data = new clsData();
            data.FillProdInfo();
            for (int i = 1; i <= 4; i++) data.FillBlockInfo(i);
            return data;
        }

        [Fact]
        public void ProdBlockPacksOnePeriodABitAndTheExemption()
        {
            var data = Filled();
            // 143 is 128 plus bits 8, 4, 2 and 1. The calls whose first argument is 2 and 4 clear
            // bits 2 and 8, and HS_Exempt clears 128. Row 24 keeps 143. Period numbers 0 and 5
            // give period 1's table.
            Assert.Equal(143, data.ReadProdBlock(23));
            data.UpdateProdBlock(2, 2, 4, false);
            data.UpdateProdBlock(4, 2, 4, false);
            Assert.Equal(128 | 4 | 1, data.ReadProdBlock(23));
            data.GetProdInfo().Rows[23]["HS_Exempt"] = true;
            Assert.Equal(4 | 1, data.ReadProdBlock(23));
            Assert.Equal(143, data.ReadProdBlock(24));
            Assert.Same(data.GetBlockProd(1), data.GetBlockProd(0));
            Assert.Same(data.GetBlockProd(1), data.GetBlockProd(5));
        }

        [Fact]
        public void ProductsAreNumberedEightRowsOfTen()
        {
            var rows = Filled().GetProdInfo().Rows;
            Assert.Equal(80, rows.Count);
            for (int j = 0; j < 10; j++)
            {
                // The letter follows the row of ten and the digit is (j+1) % 10, so the tenth
                // product is "A0" and the last is "H0". NumericId runs from 10 upward.
                Assert.Equal("A" + (j + 1) % 10, rows[j]["AlphaId"]);
                Assert.Equal((10 + j).ToString(), rows[j]["NumericId"]);
            }
            Assert.Equal("H0", rows[79]["AlphaId"]);
        }
    }
}
