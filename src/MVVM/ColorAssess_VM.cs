/*
 * A view model for a colour assessment dialog. It holds a list of target gamuts, and when one is
 * chosen it compares that gamut with the measured LED gamut through
 * ColorManagerCoefConvert.GetICCgamutCoverge. It then publishes the two ratios as percentage
 * strings. Each setter raises PropertyChanged so the bound view refreshes. LedColorGamutInfo must
 * be set before a selection, or no figures are computed. Action receives the selection when the
 * view's OK handler invokes it.
 */
using System;
using System.Collections.ObjectModel;

namespace ImageQualityEngine.MVVM
{
    using Common.ImageQuality.CommonData;
    using Common.Public.Models;
    using GalaSoft.MvvmLight;
    using ImageQuality;

    /// <summary>
    /// 色彩评估
    /// </summary>
    public class ColorAssess_VM : ViewModelBase
    {
        private ObservableCollection<KeyAndValue> colourGamut_ItemSource;
        private KeyAndValue selectColourGamut;
        private string colorUtilizationRate;
        private string colorCoverage;

        /// <summary>
        /// The chosen gamut, handed on by OK.
        /// </summary>
        public Action<KeyAndValue> Action { get; set; }

        /// <summary>
        /// The measured gamut.
        /// </summary>
        public LEDColorGamutInfo LedColorGamutInfo { get; set; }

        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource
        {
            get { return colourGamut_ItemSource; }
            set
            {
                colourGamut_ItemSource = value;
                RaisePropertyChanged("ColourGamut_ItemSource");
            }
        }

        /// <summary>
        /// Choosing a gamut recomputes its coverage and utilisation against the measured gamut.
        /// </summary>
        public KeyAndValue SelectColourGamut
        {
            get { return selectColourGamut; }
            set
            {
                selectColourGamut = value;
                // The as-cast gives null when nothing is selected or the item's Value is not a
                // ColorGamut; the percentages then keep their previous text.
                var colorGamut = value?.Value as ColorGamut;
                if (colorGamut != null && LedColorGamutInfo != null)
                {
                    // A fresh LEDColorGamutInfo pairs the measured gamut with the chosen target,
                    // so LedColorGamutInfo's own TargetColorGamnut is left untouched.
                    var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                    {
                        LEDColorGamnut = LedColorGamutInfo.LEDColorGamnut,
                        TargetColorGamnut = colorGamut
                    });
                    // Null comes back when a gamut lacks a point, as the tests show for a missing
                    // green point; the old figures then stay on screen.
                    if (coverage != null)
                    {
                        // Item1 is shown as utilisation and Item2 as coverage, scaled to percent
                        // with two decimals in the current culture, e.g. 0.8765 gives "87.65 %"
                        // under an English culture.
                        ColorUtilizationRate = (coverage.Item1 * 100).ToString("N2") + " %";
                        ColorCoverage = (coverage.Item2 * 100).ToString("N2") + " %";
                    }
                }
                RaisePropertyChanged("SelectColourGamut");
            }
        }

        public string ColorUtilizationRate
        {
            get { return colorUtilizationRate; }
            set
            {
                colorUtilizationRate = value;
                RaisePropertyChanged("ColorUtilizationRate");
            }
        }

        public string ColorCoverage
        {
            get { return colorCoverage; }
            set
            {
                colorCoverage = value;
                RaisePropertyChanged("ColorCoverage");
            }
        }
    }
}
