/*
 * Observable models for WPF lists and tables, built on MVVM Light's ObservableObject. KeyAndValue
 * is a list entry whose shown name raises change notification. ColorGamutGrid is a gamut-table
 * row: an edit of Lum, Cx or Cy stores the value, notifies the view and then hands the row to the
 * owner's RetrunResult. The row's foreground brushes also notify, so a change to them repaints the
 * cell.
 */
using System;
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace Common.Public.Models
{
    /// <summary>
    /// 列表项: a key, its value and the name that the list shows.
    /// </summary>
    public class KeyAndValue : ObservableObject
    {
        private string dispalyName;

        /// <summary>
        /// Key and Value raise no change notification, so setting them after binding leaves the
        /// view showing the old values. Program picks the gamut item whose Key is 1.
        /// </summary>
        public int Key { get; set; }

        public object Value { get; set; }

        public string DispalyName
        {
            get { return dispalyName; }
            set
            {
                dispalyName = value;
                // The event name must stay spelled exactly as the property is, or bindings to
                // DispalyName won't refresh.
                RaisePropertyChanged("DispalyName");
            }
        }
    }

    /// <summary>
    /// 色域表格的一行. An edit of Lum, Cx or Cy is handed to RetrunResult, the owner's check.
    /// </summary>
    public class ColorGamutGrid : ObservableObject
    {
        private double lum;
        private double cx;
        private double cy;
        /// <summary>
        /// The brushes start as the shared black brush from WPF, so building a row needs the WPF
        /// assemblies.
        /// </summary>
        private Brush cxForeColor = Brushes.Black;
        private Brush cyForeColor = Brushes.Black;
        private Brush lumForeColor = Brushes.Black;

        /// <summary>
        /// Runs after every edit of Lum, Cx or Cy, even when the new value equals the old one. When
        /// it is null, no check runs.
        /// </summary>
        public Action<ColorGamutGrid> RetrunResult { get; set; }

        public string ColorName { get; set; }

        public double Lum
        {
            get { return lum; }
            set
            {
                lum = value;
                RaisePropertyChanged("Lum");
                // Runs after the value is stored and announced, so the owner's check sees the new
                // value.
                RetrunResult?.Invoke(this);
            }
        }

        public double Cx
        {
            get { return cx; }
            set
            {
                cx = value;
                RaisePropertyChanged("Cx");
                RetrunResult?.Invoke(this);
            }
        }

        public double Cy
        {
            get { return cy; }
            set
            {
                cy = value;
                RaisePropertyChanged("Cy");
                RetrunResult?.Invoke(this);
            }
        }

        public Brush CxForeColor
        {
            get { return cxForeColor; }
            set
            {
                cxForeColor = value;
                RaisePropertyChanged("CxForeColor");
            }
        }

        public Brush CyForeColor
        {
            get { return cyForeColor; }
            set
            {
                cyForeColor = value;
                RaisePropertyChanged("CyForeColor");
            }
        }

        public Brush LumForeColor
        {
            get { return lumForeColor; }
            set
            {
                lumForeColor = value;
                RaisePropertyChanged("LumForeColor");
            }
        }
    }

    /// <summary>
    /// 灰度曲线数据
    /// </summary>
    public class GrayLineDataModel
    {
    }

    /// <summary>
    /// 亮度测量点
    /// </summary>
    public class MeauureModel
    {
        public double X { get; set; }

        public double Y_Nit { get; set; }
    }
}
