/*
 * Plain data classes for the image-quality record that is saved for each mode and written and read
 * with Newtonsoft.Json. An ImageEngineCollectInfo groups a mode's fine-gray coefficients, gamut,
 * panel settings and brightness, and a CollectModel names the mode by ModeName and CollectHz. A
 * ColorGamut holds four OneColorPoint values, each a CIE xy pair with a luminance, and
 * LEDColorGamutInfo pairs a measured gamut with a target gamut. The one method, DeepCopy, copies a
 * gamut record through a JSON round trip.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.ImageQuality.Enum;
using Common.Public.Models;
using Newtonsoft.Json;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// 采集进度
    /// </summary>
    public class ProcessDataModel
    {
    }

    /// <summary>
    /// 测量坐标
    /// </summary>
    public class MeasureInfo
    {
        /// <summary>
        /// The step's measured white point as CIE xy; Program reads X and Y from the white
        /// colour-temperature overwrite step's result.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// 单色点: CIE 1931 xy and luminance in nits.
    /// </summary>
    public class OneColorPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// ColorManagerCoefConvert scales each primary's XYZ by Lum, so the channel mix it derives
        /// depends on these values. Y must not be 0, because Xyz divides by it.
        /// </summary>
        public double Lum { get; set; }
    }

    /// <summary>
    /// 色域
    /// </summary>
    public class ColorGamut
    {
        public OneColorPoint RedPoint { get; set; }

        public OneColorPoint GreenPoint { get; set; }

        public OneColorPoint BluePoint { get; set; }

        /// <summary>
        /// Only GetICCMatrixCoef needs a white point, and only the target's; the coverage checks
        /// look at the red, green and blue points alone, so a gamut without white still gives a
        /// coverage.
        /// </summary>
        public OneColorPoint WhitePoint { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// 屏体色域信息
    /// </summary>
    public class LEDColorGamutInfo
    {
        /// <summary>
        /// The measured gamut of the screen.
        /// </summary>
        public ColorGamut LEDColorGamnut { get; set; }

        /// <summary>
        /// The gamut that the measured one is mapped onto; the coverage ratio divides the shared
        /// area by this triangle's area.
        /// </summary>
        public ColorGamut TargetColorGamnut { get; set; }

        public string Time { get; set; }

        public bool IsOpen { get; set; }

        /// <summary>
        /// An independent copy.
        /// </summary>
        public LEDColorGamutInfo DeepCopy()
        {
            // The JSON round trip builds new ColorGamut and OneColorPoint objects, so edits to the
            // copy never reach this record. Only members that Newtonsoft writes and reads are
            // copied.
            return JsonConvert.DeserializeObject<LEDColorGamutInfo>(JsonConvert.SerializeObject(this));
        }
    }

    /// <summary>
    /// 屏体亮度信息
    /// </summary>
    public class LEDBrightInfo
    {
        public double BeforeCorrectBrightness { get; set; }

        public double AfterCorrectBrightness { get; set; }

        public double PeakBrightness { get; set; }

        public double MaxBrightness { get; set; }
    }

    /// <summary>
    /// 精细灰度信息
    /// </summary>
    public class FineGrayInfo
    {
        public List<double> BGrayCoeffs { get; set; }
    }

    /// <summary>
    /// 图像质量面板设置
    /// </summary>
    public class ImageQualityConfig
    {
        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource { get; set; }

        public ColorGamut O_DefaultColorGamut { get; set; }

        public CollectFunEnum CollectFun { get; set; }

        public bool IsBrightnessSelect { get; set; }

        public bool IsColorTemperatureOverwriteSelect { get; set; }

        public bool IsColorTemperatureSelect { get; set; }

        public bool IsColourGamutSelect { get; set; }

        public bool IsGrayLevelSelect { get; set; }

        public bool IsOpenDyEngine { get; set; }

        public int StrengLevel { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public bool IsOGrayscale { get; set; }

        public bool IsO22bit { get; set; }

        public string ColorGamutAddDate { get; set; }

        public string GrayAddDate { get; set; }

        public string IsBrightTime { get; set; }
    }

    /// <summary>
    /// 一个模式的图像质量记录
    /// </summary>
    public class ImageEngineCollectInfo
    {
        public FineGrayInfo FineGrayInfo { get; set; }

        public LEDColorGamutInfo ColorGamutInfo { get; set; }

        public ImageQualityConfig ImageQualityConfig { get; set; }

        public LEDBrightInfo LEDBrightInfo { get; set; }
    }

    /// <summary>
    /// 采集模式
    /// </summary>
    public class CollectModel
    {
        /// <summary>
        /// Without JsonIgnore, Newtonsoft would write this public field as well as the IsComplete
        /// property. Program uses the serialized text as a dictionary key, for example
        /// {"ModeName":"Mode1","CollectHz":60,"IsComplete":null}.
        /// </summary>
        [JsonIgnore]
        public bool? isComplete;

        public string ModeName { get; set; }

        public int CollectHz { get; set; }

        /// <summary>
        /// Null means not set. The value is part of the JSON key text, so two models that differ
        /// only here give different keys.
        /// </summary>
        public bool? IsComplete
        {
            get { return isComplete; }
            set { isComplete = value; }
        }
    }
}
