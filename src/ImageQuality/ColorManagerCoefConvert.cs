using System;
using System.Collections.Generic;
using System.Linq;
using Common.ImageQuality.CommonData;

namespace ImageQuality
{
    /// <summary>
    /// 色彩管理系数换算, in CIE 1931 xy and XYZ.
    /// </summary>
    public static class ColorManagerCoefConvert
    {
        private const int MinKelvin = 1667;
        private const int MaxKelvin = 25000;

        /// <summary>
        /// Item1 the utilisation, area(measured ∩ target) / area(measured); Item2 the coverage,
        /// area(measured ∩ target) / area(target). Null when a gamut or a primary is missing.
        /// </summary>
        public static Tuple<double, double> GetICCgamutCoverge(LEDColorGamutInfo colorGamutInfo)
        {
            var measured = Triangle(colorGamutInfo?.LEDColorGamnut);
            var target = Triangle(colorGamutInfo?.TargetColorGamnut);
            if (measured == null || target == null)
            {
                return null;
            }
            double common = Area(Clip(measured, target));
            return new Tuple<double, double>(common / Area(measured), common / Area(target));
        }

        /// <summary>
        /// The matrix, row-major in fixed point (1.0 = 4096), that reproduces the target gamut with
        /// the measured primaries, scaled so that its largest row sum is 1. Item1 is null when a
        /// needed point is missing or the matrix is singular.
        /// </summary>
        public static Tuple<short[]> GetICCMatrixCoef(LEDColorGamutInfo colorGamutInfo)
        {
            ColorGamut measured = colorGamutInfo?.LEDColorGamnut;
            ColorGamut target = colorGamutInfo?.TargetColorGamnut;
            if (!HasPrimaries(measured) || !HasPrimaries(target) || target.WhitePoint == null)
            {
                return new Tuple<short[]>(null);
            }
            double[,] measuredInverse = Invert(PrimariesToXyz(measured, true));
            double[,] targetPrimaries = PrimariesToXyz(target, false);
            double[] balance = Multiply(Invert(targetPrimaries), Xyz(target.WhitePoint.X, target.WhitePoint.Y, 1));
            if (measuredInverse == null || balance == null)
            {
                return new Tuple<short[]>(null);
            }
            var matrix = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        matrix[row, column] += measuredInverse[row, k] * targetPrimaries[k, column] * balance[column];
                    }
                }
            }
            double maxRowSum = Enumerable.Range(0, 3).Max(row => matrix[row, 0] + matrix[row, 1] + matrix[row, 2]);
            var coefficients = new short[9];
            for (int i = 0; i < 9; i++)
            {
                coefficients[i] = (short)Math.Round(matrix[i / 3, i % 3] / maxRowSum * 4096);
            }
            return new Tuple<short[]>(coefficients);
        }

        /// <summary>
        /// (status, x, y) of the Planckian locus by the Kim et al. cubic approximation; status -1
        /// outside 1667-25000 K.
        /// </summary>
        public static Tuple<int, double, double> GetXYFromTemperature(int kelvin)
        {
            if (kelvin < MinKelvin || kelvin > MaxKelvin)
            {
                return new Tuple<int, double, double>(-1, 0, 0);
            }
            double t = kelvin;
            double x = kelvin <= 4000
                ? -0.2661239e9 / (t * t * t) - 0.2343589e6 / (t * t) + 0.8776956e3 / t + 0.179910
                : -3.0258469e9 / (t * t * t) + 2.1070379e6 / (t * t) + 0.2226347e3 / t + 0.240390;
            double y;
            if (kelvin <= 2222)
            {
                y = -1.1063814 * x * x * x - 1.34811020 * x * x + 2.18555832 * x - 0.20219683;
            }
            else if (kelvin <= 4000)
            {
                y = -0.9549476 * x * x * x - 1.37418593 * x * x + 2.09137015 * x - 0.16748867;
            }
            else
            {
                y = 3.0817580 * x * x * x - 5.87338670 * x * x + 3.75112997 * x - 0.37001483;
            }
            return new Tuple<int, double, double>(0, x, y);
        }

        /// <summary>
        /// (status, CCT) by McCamy's formula; status -1 and CCT 0 outside 1667-25000 K.
        /// </summary>
        public static Tuple<int, double> GetTemperatureFromXY(double x, double y)
        {
            double n = (x - 0.3320) / (0.1858 - y);
            double cct = 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
            if (!(cct >= MinKelvin && cct <= MaxKelvin))
            {
                return new Tuple<int, double>(-1, 0);
            }
            return new Tuple<int, double>(0, cct);
        }

        /// <summary>
        /// (status, R, G, B): the brightness of each channel that mixes the gamut's primaries to the
        /// white of that temperature, the largest channel 255. Status -1 for a temperature out of
        /// range or a missing primary.
        /// </summary>
        public static Tuple<int, double, double, double> GetRGBLumFromColorTempture(int kelvin, ColorGamut colorGamut)
        {
            var white = GetXYFromTemperature(kelvin);
            double[] rgb = white.Item1 < 0 || !HasPrimaries(colorGamut)
                ? null
                : Multiply(Invert(PrimariesToXyz(colorGamut, true)), Xyz(white.Item2, white.Item3, 1));
            if (rgb == null)
            {
                return new Tuple<int, double, double, double>(-1, 0, 0, 0);
            }
            double max = rgb.Max();
            return new Tuple<int, double, double, double>(0, rgb[0] / max * 255, rgb[1] / max * 255, rgb[2] / max * 255);
        }

        private static bool HasPrimaries(ColorGamut colorGamut)
        {
            return colorGamut != null && colorGamut.RedPoint != null && colorGamut.GreenPoint != null && colorGamut.BluePoint != null;
        }

        /// <summary>
        /// X = x/y·Lum, Y = Lum, Z = (1-x-y)/y·Lum.
        /// </summary>
        private static double[] Xyz(double x, double y, double lum)
        {
            return new[] { x / y * lum, lum, (1 - x - y) / y * lum };
        }

        /// <summary>
        /// The primaries' XYZ as columns, each at its own Lum or at Lum 1.
        /// </summary>
        private static double[,] PrimariesToXyz(ColorGamut colorGamut, bool withLum)
        {
            var points = new[] { colorGamut.RedPoint, colorGamut.GreenPoint, colorGamut.BluePoint };
            var matrix = new double[3, 3];
            for (int column = 0; column < 3; column++)
            {
                double[] xyz = Xyz(points[column].X, points[column].Y, withLum ? points[column].Lum : 1);
                for (int row = 0; row < 3; row++)
                {
                    matrix[row, column] = xyz[row];
                }
            }
            return matrix;
        }

        /// <summary>
        /// The inverse, or null for a singular matrix.
        /// </summary>
        private static double[,] Invert(double[,] m)
        {
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            double scale = m.Cast<double>().Max(v => Math.Abs(v));
            if (!(Math.Abs(det) > 1e-12 * scale * scale * scale))
            {
                return null;
            }
            var inverse = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // The cofactor of (column, row), from the cyclic minors.
                    int r1 = (column + 1) % 3, r2 = (column + 2) % 3, c1 = (row + 1) % 3, c2 = (row + 2) % 3;
                    inverse[row, column] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / det;
                }
            }
            return inverse;
        }

        private static double[] Multiply(double[,] m, double[] v)
        {
            if (m == null)
            {
                return null;
            }
            return Enumerable.Range(0, 3).Select(row => m[row, 0] * v[0] + m[row, 1] * v[1] + m[row, 2] * v[2]).ToArray();
        }

        /// <summary>
        /// The xy triangle of the red, green and blue points, counter-clockwise; null when one is missing.
        /// </summary>
        private static List<(double X, double Y)> Triangle(ColorGamut colorGamut)
        {
            if (!HasPrimaries(colorGamut))
            {
                return null;
            }
            var triangle = new List<(double X, double Y)>
            {
                (colorGamut.RedPoint.X, colorGamut.RedPoint.Y),
                (colorGamut.GreenPoint.X, colorGamut.GreenPoint.Y),
                (colorGamut.BluePoint.X, colorGamut.BluePoint.Y),
            };
            if (Cross(triangle[0], triangle[1], triangle[2]) < 0)
            {
                triangle.Reverse();
            }
            return triangle;
        }

        /// <summary>
        /// Above 0 when p is left of a→b.
        /// </summary>
        private static double Cross((double X, double Y) a, (double X, double Y) b, (double X, double Y) p)
        {
            return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
        }

        /// <summary>
        /// The part of subject inside the convex, counter-clockwise clip (Sutherland-Hodgman).
        /// </summary>
        private static List<(double X, double Y)> Clip(List<(double X, double Y)> subject, List<(double X, double Y)> clip)
        {
            var output = subject;
            for (int i = 0; i < clip.Count && output.Count > 0; i++)
            {
                var a = clip[i];
                var b = clip[(i + 1) % clip.Count];
                var input = output;
                output = new List<(double X, double Y)>();
                for (int j = 0; j < input.Count; j++)
                {
                    var p = input[j];
                    var q = input[(j + 1) % input.Count];
                    double sideP = Cross(a, b, p);
                    double sideQ = Cross(a, b, q);
                    if (sideP >= 0)
                    {
                        output.Add(p);
                    }
                    if ((sideP >= 0) != (sideQ >= 0))
                    {
                        double t = sideP / (sideP - sideQ);
                        output.Add((p.X + t * (q.X - p.X), p.Y + t * (q.Y - p.Y)));
                    }
                }
            }
            return output;
        }

        private static double Area(List<(double X, double Y)> polygon)
        {
            double twice = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                var p = polygon[i];
                var q = polygon[(i + 1) % polygon.Count];
                twice += p.X * q.Y - q.X * p.Y;
            }
            return Math.Abs(twice) / 2;
        }
    }
}
