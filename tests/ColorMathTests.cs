/*
 * xUnit tests of ColorManagerCoefConvert and BoundaryHelper, run against a Rec.709 preset and a
 * measured gamut with Rec.2020 primaries. They cover gamut coverage, the colour-correction matrix,
 * temperature to xy and back, RGB drive for a white, and the spectral-locus check. Each test
 * builds fresh gamuts from the factory methods, so nulling a point in one test cannot affect
 * another.
 */
using System.Drawing;
using Common.ImageQuality.CommonData;
using ImageQuality;
using Xunit;

namespace ImageQualityEngine.Tests
{
    public class ColorMathTests
    {
        /// <summary>
        /// Each point carries chromaticity x, y and a luminance Lum.
        /// </summary>
        private static OneColorPoint Point(double x, double y, double lum) => new OneColorPoint { X = x, Y = y, Lum = lum };

        /// <summary>
        /// The panel's Rec.709 preset.
        /// </summary>
        private static ColorGamut Rec709() => new ColorGamut
        {
            RedPoint = Point(0.64, 0.33, 692.57184699356),
            GreenPoint = Point(0.3, 0.6, 2194.314185390092),
            BluePoint = Point(0.15, 0.06, 233.1139676163),
            WhitePoint = Point(0.3127, 0.329, 3120),
            Name = "Rec.709",
        };

        /// <summary>
        /// A measured gamut with the Rec.2020 primaries, whose luminances mix to the D65 white.
        /// </summary>
        private static ColorGamut Wide() => new ColorGamut
        {
            RedPoint = Point(0.708, 0.292, 262.7),
            GreenPoint = Point(0.17, 0.797, 678),
            BluePoint = Point(0.131, 0.046, 59.3),
            WhitePoint = Point(0.3127, 0.329, 1000),
        };

        /// <summary>
        /// With the measured Rec.709 inside the wider target, the asserts require Item1 to stay 1
        /// while Item2 drops. So Item1 tracks how much of the measured triangle lies within the
        /// target, and Item2 tracks how much of the target the measured triangle covers.
        /// </summary>
        [Fact]
        public void GamutCoverage_ComparesTheTwoTriangles()
        {
            var equal = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo { LEDColorGamnut = Rec709(), TargetColorGamnut = Rec709() });
            Assert.Equal(1, equal.Item1, 9);
            Assert.Equal(1, equal.Item2, 9);

            var inside = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo { LEDColorGamnut = Rec709(), TargetColorGamnut = Wide() });
            Assert.Equal(1, inside.Item1, 9);
            Assert.InRange(inside.Item2, 0.1, 0.99);

            // A measured gamut missing a primary must give null, not throw.
            var missing = Wide();
            missing.GreenPoint = null;
            Assert.Null(ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo { LEDColorGamnut = missing, TargetColorGamnut = Rec709() }));
        }

        [Fact]
        public void MatrixCoef_OfTheMeasuredGamutItself_IsTheIdentity()
        {
            // Identical measured and target gamuts must give the identity matrix in fixed point,
            // with 4096 standing for 1.0, in row-major order.
            var coefficients = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo { LEDColorGamnut = Wide(), TargetColorGamnut = Wide() }).Item1;

            Assert.Equal(new short[] { 4096, 0, 0, 0, 4096, 0, 0, 0, 4096 }, coefficients);
        }

        [Fact]
        public void MatrixCoef_OfASmallerTarget_MixesThePrimariesWithoutOverdrivingAChannel()
        {
            var coefficients = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo { LEDColorGamnut = Wide(), TargetColorGamnut = Rec709() }).Item1;

            for (int row = 0; row < 3; row++)
            {
                // Index row * 4 picks the diagonal (0, 4, 8). Each diagonal must stay below 4096,
                // so every output mixes in other primaries. Each row sum of at most 4096 keeps a
                // full input from overdriving that channel.
                Assert.InRange(coefficients[row * 4], 1, 4095);
                Assert.InRange(coefficients[row * 3] + coefficients[row * 3 + 1] + coefficients[row * 3 + 2], 1, 4096);
            }
            // Without a target gamut, Item1 must be null.
            Assert.Null(ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo { LEDColorGamnut = Wide() }).Item1);
        }

        [Fact]
        public void Temperature_GoesToXyAndBack()
        {
            // Item1 is a status where 0 means success, and Item2 and Item3 are x and y.
            var xy = ColorManagerCoefConvert.GetXYFromTemperature(6500);
            Assert.Equal(0, xy.Item1);

            var cct = ColorManagerCoefConvert.GetTemperatureFromXY(xy.Item2, xy.Item3);
            Assert.Equal(0, cct.Item1);
            // The round trip must land within 50 K of the 6500 K it started from.
            Assert.InRange(cct.Item2, 6450, 6550);

            // 1000 K is rejected with status -1.
            Assert.Equal(-1, ColorManagerCoefConvert.GetXYFromTemperature(1000).Item1);
        }

        [Fact]
        public void RgbBrightness_ForAWhite_DrivesTheLargestChannelFull()
        {
            // Levels are on a 0 to 255 scale. The largest channel must be exactly 255, and the
            // others must stay at 200 or more for this white.
            var rgb = ColorManagerCoefConvert.GetRGBLumFromColorTempture(6500, Rec709());

            Assert.Equal(0, rgb.Item1);
            Assert.Equal(255, System.Math.Max(rgb.Item2, System.Math.Max(rgb.Item3, rgb.Item4)), 9);
            Assert.InRange(System.Math.Min(rgb.Item2, System.Math.Min(rgb.Item3, rgb.Item4)), 200, 255);
        }

        [Theory]
        [InlineData(0.3127f, 0.329f, true)]
        [InlineData(0.8f, 0.3f, false)]
        [InlineData(0.1f, 0.1f, false)]
        public void Boundary_IsTheSpectralLocus(float x, float y, bool inside)
        {
            // Only the has flag is checked: the D65 white lies inside, while (0.8, 0.3) and (0.1,
            // 0.1) must fall outside.
            BoundaryHelper.Instance.JudgePointValid(new PointF(x, y), out bool has, out _);

            Assert.Equal(inside, has);
        }
    }
}
