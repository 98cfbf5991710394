/*
 * Backs the dialog that creates or edits a custom colour gamut of red, green, blue and white
 * chromaticity points. The caller first passes the measured gamut to SetOriginalColorGamut. For a
 * new gamut, that method fills the grid from the measured gamut and wires each row back to
 * ManualColorGamutReturn. Each edited row is checked against the spectral locus, moves its plotted
 * target point and, while IsMouseUp is true, triggers SendColor, which uploads the matrix from the
 * measured gamut to the grid's gamut as a preview. Save hands the named grid gamut to the Action
 * callback, and the grid's row order of red, green, blue, white is what GetGridColorGamut relies
 * on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ImageQualityEngine.MVVM
{
    using Common.ImageQuality.CommonData;
    using Common.ImageQuality.Enum;
    using Common.Params;
    using Common.Public.Models;
    using Controls.MessageBox;
    using GalaSoft.MvvmLight;
    using ImageQuality;

    /// <summary>
    /// 新增/编辑自定义色域
    /// </summary>
    public class AddCustomColourGamut_VM : ViewModelBase
    {
        /// <summary>
        /// True while the caller fills the grid of a gamut to edit.
        /// </summary>
        public bool isEdit;

        /// <summary>
        /// Foreground for a Cx or Cy whose point falls outside the spectral locus; points inside
        /// are shown in black.
        /// </summary>
        private SolidColorBrush yellowBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9E2D"));

        /// <summary>
        /// The measured gamut that the custom gamut is previewed against.
        /// </summary>
        private KeyAndValue originalColorGamut;
        private string title = LangStrResource.ModeBase.GetLangStrEx("新增自定义色域", "img_addColor");
        private string colorDisName;
        private List<ColorGamutGrid> colorGamutGridSource;
        private Point r_TargetGamut;
        private Point g_TargetGamut;
        private Point b_TargetGamut;

        /// <summary>
        /// The saved gamut, handed on by Save.
        /// </summary>
        public Action<KeyAndValue> Action { get; set; }

        /// <summary>
        /// True when an edit in the grid is sent to the screen at once.
        /// </summary>
        public bool IsMouseUp { get; set; } = true;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 色域名称
        /// </summary>
        public string ColorDisName
        {
            get { return colorDisName; }
            set
            {
                colorDisName = value;
                RaisePropertyChanged("ColorDisName");
            }
        }

        public List<ColorGamutGrid> ColorGamutGridSource
        {
            get { return colorGamutGridSource; }
            set
            {
                colorGamutGridSource = value;
                RaisePropertyChanged("ColorGamutGridSource");
            }
        }

        public Point R_TargetGamut
        {
            get { return r_TargetGamut; }
            set
            {
                r_TargetGamut = value;
                RaisePropertyChanged("R_TargetGamut");
            }
        }

        public Point G_TargetGamut
        {
            get { return g_TargetGamut; }
            set
            {
                g_TargetGamut = value;
                RaisePropertyChanged("G_TargetGamut");
            }
        }

        public Point B_TargetGamut
        {
            get { return b_TargetGamut; }
            set
            {
                b_TargetGamut = value;
                RaisePropertyChanged("B_TargetGamut");
            }
        }

        /// <summary>
        /// Keeps the measured gamut as the reference; for a new gamut, the grid starts as its copy.
        /// </summary>
        public void SetOriginalColorGamut(KeyAndValue original, bool isEdit)
        {
            originalColorGamut = original;
            // In edit mode only the reference is kept; the caller fills the grid itself, and
            // returning here leaves those rows untouched.
            if (isEdit)
            {
                return;
            }
            // The cast needs Value to hold a ColorGamut with all four points set, since each
            // point's properties are read below.
            var colorGamut = (ColorGamut)original.Value;
            var points = new[] { colorGamut.RedPoint, colorGamut.GreenPoint, colorGamut.BluePoint, colorGamut.WhitePoint };
            var names = new[]
            {
                LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"),
                LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"),
                LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"),
                LangStrResource.ModeBase.GetLangStrEx("白", "img_White"),
            };
            // Rows go in red, green, blue, white order, which GetGridColorGamut and SendColor's
            // four-row check depend on; each row calls ManualColorGamutReturn when edited.
            var grid = new List<ColorGamutGrid>();
            for (int i = 0; i < points.Length; i++)
            {
                grid.Add(new ColorGamutGrid { ColorName = names[i], Lum = points[i].Lum, Cx = points[i].X, Cy = points[i].Y, RetrunResult = ManualColorGamutReturn });
            }
            ColorGamutGridSource = grid;
            // Chromaticity is scaled by 400 into plot coordinates, so x 0.64, y 0.33 becomes (256,
            // 132).
            R_TargetGamut = new Point(colorGamut.RedPoint.X * 400, colorGamut.RedPoint.Y * 400);
            G_TargetGamut = new Point(colorGamut.GreenPoint.X * 400, colorGamut.GreenPoint.Y * 400);
            B_TargetGamut = new Point(colorGamut.BluePoint.X * 400, colorGamut.BluePoint.Y * 400);
        }

        /// <summary>
        /// An edited row: marks a point outside the spectral locus, moves its target point and
        /// previews the gamut when IsMouseUp.
        /// </summary>
        public void ManualColorGamutReturn(ColorGamutGrid colorGamutGrid)
        {
            bool has;
            LEDColorType color;
            // has comes back true when the point lies inside the locus closed by the purple line.
            BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out has, out color);
            colorGamutGrid.CxForeColor = has ? Brushes.Black : yellowBrush;
            colorGamutGrid.CyForeColor = has ? Brushes.Black : yellowBrush;
            var point = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
            // The row is found by its localized name, the same text SetOriginalColorGamut gave it;
            // the white row matches no branch, so it only gets the colour check.
            if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
            {
                R_TargetGamut = point;
            }
            else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
            {
                G_TargetGamut = point;
            }
            else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
            {
                B_TargetGamut = point;
            }
            // With IsMouseUp false the target point still moves but nothing is sent, and a later
            // SendColor call uploads the grid as it then stands.
            if (IsMouseUp)
            {
                SendColor();
            }
        }

        /// <summary>
        /// Sends the matrix from the measured gamut to the grid's gamut, so that the screen previews it.
        /// </summary>
        public void SendColor()
        {
            // Nothing is sent without a reference gamut, with fewer than four rows
            // (GetGridColorGamut reads indexes 0 to 3), or while a project is edited offline.
            if (originalColorGamut == null || ColorGamutGridSource == null || ColorGamutGridSource.Count < 4 || ConstValue.Instance.IsEditing)
            {
                return;
            }
            // The coefficients are nine shorts, row-major, where 4096 is 1.0 and the largest row
            // sum is scaled to 1.
            var matrixCoef = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo()
            {
                LEDColorGamnut = (ColorGamut)originalColorGamut.Value,
                TargetColorGamnut = GetGridColorGamut()
            });
            // Item1 is null when a needed point is missing or a matrix is singular, for example
            // with collinear primaries; nothing is uploaded then.
            if (matrixCoef != null && matrixCoef.Item1 != null)
            {
                ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true, matrixCoef.Item1);
            }
        }

        /// <summary>
        /// Hands the named gamut of the grid to Action; false, with a warning, when it has no name.
        /// </summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(ColorDisName))
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请输入色域名称", "img_PlsInputColorName"), NovaMessageBoxImage.Warning);
                return false;
            }
            // Both the gamut's Name and the DispalyName carry ColorDisName.
            Action?.Invoke(new KeyAndValue { Value = GetGridColorGamut(), DispalyName = ColorDisName });
            return true;
        }

        private ColorGamut GetGridColorGamut()
        {
            // Each row becomes one point, so the grid's Lum is kept in the saved gamut.
            // GetICCMatrixCoef uses only the target's x and y, taking its primaries at Lum 1 and
            // its white at luminance 1.
            var points = ColorGamutGridSource.ConvertAll(row => new OneColorPoint { X = row.Cx, Y = row.Cy, Lum = row.Lum });
            return new ColorGamut { RedPoint = points[0], GreenPoint = points[1], BluePoint = points[2], WhitePoint = points[3], Name = ColorDisName };
        }
    }
}
