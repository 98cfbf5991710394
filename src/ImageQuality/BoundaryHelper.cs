using System.Drawing;
using Common.ImageQuality.Enum;

namespace ImageQuality
{
    /// <summary>
    /// 色度边界: the CIE 1931 2° spectral locus, closed by the purple line.
    /// </summary>
    public class BoundaryHelper
    {
        /// <summary>
        /// Wavelength (nm), x and y of the spectral locus at 10 nm steps.
        /// </summary>
        private static readonly double[,] Locus =
        {
            { 380, 0.1741, 0.0050 }, { 390, 0.1738, 0.0049 }, { 400, 0.1733, 0.0048 },
            { 410, 0.1726, 0.0048 }, { 420, 0.1714, 0.0051 }, { 430, 0.1689, 0.0069 },
            { 440, 0.1644, 0.0109 }, { 450, 0.1566, 0.0177 }, { 460, 0.1440, 0.0297 },
            { 470, 0.1241, 0.0578 }, { 480, 0.0913, 0.1327 }, { 490, 0.0454, 0.2950 },
            { 500, 0.0082, 0.5384 }, { 510, 0.0139, 0.7502 }, { 520, 0.0743, 0.8338 },
            { 530, 0.1547, 0.8059 }, { 540, 0.2296, 0.7543 }, { 550, 0.3016, 0.6923 },
            { 560, 0.3731, 0.6245 }, { 570, 0.4441, 0.5547 }, { 580, 0.5125, 0.4866 },
            { 590, 0.5752, 0.4242 }, { 600, 0.6270, 0.3725 }, { 610, 0.6658, 0.3340 },
            { 620, 0.6915, 0.3083 }, { 630, 0.7079, 0.2920 }, { 640, 0.7190, 0.2809 },
            { 650, 0.7260, 0.2740 }, { 660, 0.7300, 0.2700 }, { 670, 0.7320, 0.2680 },
            { 680, 0.7334, 0.2666 }, { 690, 0.7344, 0.2656 }, { 700, 0.7347, 0.2653 },
        };

        public static BoundaryHelper Instance { get; } = new BoundaryHelper();

        /// <summary>
        /// has: the point lies inside the locus. color: the band of the nearest locus sample,
        /// B below 490 nm, G from 490 to 574 nm, R above that.
        /// </summary>
        public void JudgePointValid(PointF point, out bool has, out LEDColorType color)
        {
            has = false;
            int nearest = 0;
            double nearestDistance = double.MaxValue;
            int count = Locus.GetLength(0);
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                double xi = Locus[i, 1], yi = Locus[i, 2], xj = Locus[j, 1], yj = Locus[j, 2];
                if ((yi > point.Y) != (yj > point.Y) && point.X < (xj - xi) * (point.Y - yi) / (yj - yi) + xi)
                {
                    has = !has;
                }
                double distance = (xi - point.X) * (xi - point.X) + (yi - point.Y) * (yi - point.Y);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = i;
                }
            }
            double wavelength = Locus[nearest, 0];
            color = wavelength < 490 ? LEDColorType.B : wavelength <= 574 ? LEDColorType.G : LEDColorType.R;
        }
    }
}
