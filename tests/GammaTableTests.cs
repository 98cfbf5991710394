/*
 * Tests Helper.Instance.Get22BitGammaTable with the values of the stub's scan board block: maximum
 * 0xFFFF, gray depth 16, gamma 2.8 and 107 entries. A 16-bit maximum is scaled to 22 bits, giving
 * 4194240.
 */
using System.Linq;
using ImageQualityEngine.Collection;
using Xunit;

namespace ImageQualityEngine.Tests
{
    public class GammaTableTests
    {
        /// <summary>
        /// 0xFFFF at 16 bits, scaled up to 22 bits.
        /// </summary>
        private const uint Max22 = 0xFFFF << 6;

        [Fact]
        public void GammaTable_RisesFromZeroToTheScaledMaximum()
        {
            uint[] table = Helper.Instance.Get22BitGammaTable(true, 0xFFFF, 16, 2.8f, 107);

            Assert.Equal(107, table.Length);
            Assert.Equal(0u, table[0]);
            Assert.Equal(Max22, table[106]);
            Assert.True(table.Zip(table.Skip(1), (a, b) => a <= b).All(rising => rising));
            // The middle entry sits at 53 of 106, and 0.5 to the power 2.8 is about 0.14, well
            // under the quarter this assert allows.
            Assert.True(table[53] < Max22 / 4);
        }

        [Fact]
        public void LinearTable_IsGammaOne_AndHalvesAtItsMiddle()
        {
            uint[] linear = Helper.Instance.Get22BitGammaTable(false, 0xFFFF, 16, 2.8f, 107);

            Assert.Equal(Helper.Instance.Get22BitGammaTable(true, 0xFFFF, 16, 1f, 107), linear);
            // A linear table must equal a gamma of 1. Entry 53 of 107 is exactly halfway, so it
            // must be Max22 / 2, which is 2097120.
            Assert.Equal(Max22 / 2, linear[53]);
        }

        [Fact]
        public void GammaTable_ShorterThanTwo_IsEmpty()
        {
            // A length of 1 must give an empty table, not a single entry.
            Assert.Empty(Helper.Instance.Get22BitGammaTable(true, 0xFFFF, 16, 2.8f, 1));
        }
    }
}
