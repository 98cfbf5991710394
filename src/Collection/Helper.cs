using System;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 采集辅助
    /// </summary>
    public class Helper
    {
        public static Helper Instance { get; } = new Helper();

        /// <summary>
        /// The 22-bit gamma table: entry i is f(i / (length - 1)) times maxValue scaled from
        /// grayDepth bits up to 22 bits, where f(t) is t^gamma for a gamma curve and t for a linear
        /// table. Empty for a length under 2.
        /// </summary>
        /// <param name="isGamma">true for a gamma curve, false for a linear table</param>
        /// <param name="maxValue">the largest output value at the board's own gray depth</param>
        /// <param name="grayDepth">the board's gray depth, in bits</param>
        /// <param name="gamma">gamma</param>
        /// <param name="length">the number of entries</param>
        public uint[] Get22BitGammaTable(bool isGamma, uint maxValue, int grayDepth, float gamma, int length)
        {
            if (length < 2)
            {
                return new uint[0];
            }
            double max = maxValue * Math.Pow(2, 22 - grayDepth);
            var table = new uint[length];
            for (int i = 0; i < length; i++)
            {
                double t = (double)i / (length - 1);
                table[i] = (uint)Math.Round((isGamma ? Math.Pow(t, gamma) : t) * max);
            }
            return table;
        }
    }
}
