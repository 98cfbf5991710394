/*
 * Backs the right-hand image quality panel: it restores a saved collection record or resets to
 * defaults, shows brightness, gamut and colour-temperature results, lets the user choose or define
 * a target gamut, and sends matching settings to the selected equipment. Init chooses
 * InitParamsByFile or InitParams from the shared ChipListImageQuality dictionary, and ReturnResurt
 * feeds in fresh collection results. Many setters cascade: mode flags reset the collect items, and
 * SelectColourGamut uploads a colour matrix and replots the chart points, so the order of
 * assignments matters. Gamut entries use key 0 for the measured gamut, 1–9 for built-in standards
 * and higher keys for custom gamuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ImageQualityEngine.MVVM
{
    using Commom.Helper;
    using CA410;
    using Common.Controls;
    using Common.ImageQuality.CommonData;
    using Common.ImageQuality.Enum;
    using Common.ImageQuality.Interface;
    using Common.Log;
    using Common.Params;
    using Common.Public.Models;
    using Controls.MessageBox;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using ImageQuality;
    using LiveCharts;
    using LiveCharts.Configurations;
    using Nova.Base.SplashToWPF;
    using Singleton;
    using SI.ControllerMode.Equipment;
    using SI.ControllerNetworkLayer;
    using System.Collections.ObjectModel;
    using System.Windows;
    /// <summary>
    /// 图像质量右侧数据
    /// </summary>
    public class ImageQualityRight_VM : ViewModelBase
    {
        /// <summary>
        /// 用于备份获取到的场景板参数
        /// </summary>
        private byte[] _backUpData;
        /// <summary>
        /// Gates display of the measured gamut triangle; within this class it is only ever set to
        /// true, once a measured red point with a non-zero plotted X and Y has been seen.
        /// </summary>
        public bool OriginalGamutIsSHow { 
            get {
                return originalGamutIsSHow;
            } 
            set { 
                originalGamutIsSHow = value;
                RaisePropertyChanged("OriginalGamutIsSHow");
            }
        }
        /// <summary>
        /// Must be true for Send22bit, SendGrayscale and the Send18Bit setter to reach the
        /// hardware; SendDyEngine, SendGain and SendColorTempture do not check it.
        /// </summary>
        public bool IsSelect { get; set; } = false;
        /// <summary>
        /// Working gamut for manual gamut entry. IsColourGamutSelect creates it with fixed default
        /// points when gamut collection is ticked in manual mode and sets it to null otherwise;
        /// InitParamsByFile may load it from the saved config, and the manual-grid handlers
        /// overwrite its points as rows change, so it must be non-null before those handlers run.
        /// </summary>
        public ColorGamut O_DefaultColorGamut;
        /// <summary>
        /// Fixed gamut built in the constructor; SendColorTempture uses it to derive RGB brightness
        /// when no target gamut with a key above 0 is selected.
        /// </summary>
        private ColorGamut _defaultColorGamut;
        /// <summary>
        /// Highlight brush for manual-grid cells whose value differs from the stored point, and for
        /// the white row's Lum when it exceeds the sum of the three primaries.
        /// </summary>
        private SolidColorBrush yellowBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9E2D"));
        /// <summary>
        /// Raised by SynSettingCommand with the sync switch, the collect method, the ticked collect
        /// types, the (X, Y) colour point and the before/after brightness pair; a receiving panel
        /// can apply these through SynCollectFun, SynCollectType and SynColorTemptureXY.
        /// </summary>
        public Action<bool, CollectFunEnum, List<CollectTypeEnum>, Point, Tuple<double, double>> SynSettingEvent;
        /// <summary>
        /// Keeps the record last passed to InitParamsByFile.
        /// </summary>
        private ImageEngineCollectInfo imageEngineCollectInfo;
        private const string Tag = "ColorAssessReady";
        #region 参数可见性
        /// <summary>
        /// 参数可见性
        /// </summary>
        private bool brightnessBur = false;

        /// <summary>
        /// Only carried as the first argument of SynSettingEvent; nothing in this class branches on
        /// it.
        /// </summary>
        private bool _synSetting = true;

        /// <summary>
        /// Backs IsEnbleEdit, which the SelectColourGamut setter turns on only for keys above 9,
        /// the custom gamuts.
        /// </summary>
        private bool isEnbleEdit = false;

        private bool targetGamutIsEnable = true;

        /// <summary>
        /// Default colour point (X, Y); the same pair is the white point of most built-in gamuts in
        /// InitGolorGamutItemSource.
        /// </summary>
        private double x = 0.3127;

        private double y = 0.329;

        /// <summary>
        /// One-shot flag: ReturnResurt sets it right before selecting an entry so that the
        /// SelectColourGamut setter skips its hardware upload once and then clears the flag.
        /// </summary>
        private bool _isReturnResult = false;

        /// <summary>
        /// Backing field of LedColorGamutInfo. Writing the field directly, as InitLEDColorGamutInfo
        /// does, skips the setter's chart replot and change notification.
        /// </summary>
        private LEDColorGamutInfo lEDColorGamutInfo = null;

        private string isColorTempreture = LangStrResource.ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
        /// <summary>
        /// Calibration state behind the IsColorTempreture text: null and false both read as not
        /// calibrated.
        /// </summary>
        private bool? isColorTempreture2 = null;
        private bool isShowWhitePoint = false;
        private bool isOpenMagicGray = false;
        private bool isOpen22bit = false;
        private bool isOpenGrayscale = false;

        /// <summary>
        /// These defaults keep Max_Brightness at half of PeakBrightness, the same ratio the
        /// PeakBrightness setter enforces.
        /// </summary>
        private int max_Brightness = 750;
        private double peakBrightness = 1500;

        /// <summary>
        /// 是否开启了动态增益
        /// </summary>
        private bool isOpenDyEngine = false;

        /// <summary>
        /// 动态增益强度
        /// </summary>
        private int strengLevel = 8;

        /// <summary>
        /// 色温值
        /// </summary>
        private int colorTemptureValue = 6500;

        /// <summary>
        /// 用于区分用户操作
        /// </summary>
        private bool SendCommand = true;
        /// <summary>
        /// Backs TargetGamutIsOpen; SelectColourGamut sets it false for key 0 and true for any
        /// other key.
        /// </summary>
        private bool targetGamutIsOpen = true;
        private bool originalGamutIsSHow = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImageQualityRight_VM()
        {
            //设置线性坐标
            var configMapper = Mappers.Xy<MeauureModel>()
                .X(model => model.X)
                .Y(model => model.Y_Nit);
            // Registers the mapper globally with LiveCharts, so every chart series of MeauureModel
            // plots X on the horizontal axis and Y_Nit on the vertical axis.
            Charting.For<MeauureModel>(configMapper);
            // Hard-coded points for the constructor default; its white point repeats the red
            // point's values.
            _defaultColorGamut = new ColorGamut();
            _defaultColorGamut.RedPoint = new OneColorPoint() { X = 0.69, Y = 0.3, Lum = 809.06 };
            _defaultColorGamut.GreenPoint = new OneColorPoint() { X = 0.17, Y = 0.73, Lum = 1796.57 };
            _defaultColorGamut.BluePoint = new OneColorPoint() { X = 0.13, Y = 0.08, Lum = 291.38 };
            _defaultColorGamut.WhitePoint = new OneColorPoint() { X = 0.69, Y = 0.3, Lum = 809.06 };

            #region 语言切换
            // Removing before adding keeps at most one subscription for this instance, so one
            // language switch runs UpdateSwitchLanguage once.
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
            #endregion
        }
        #endregion

        #region 语言切换

        private void UpdateSwitchLanguage()
        {
            // The key-0 entry's name is re-localised when the list holds one, and the grids are
            // rebuilt when a target gamut is present.
            KeyAndValue keyAndValue = ColourGamut_ItemSource?.FirstOrDefault(x => x.Key == 0);
            if (keyAndValue != null)
                keyAndValue.DispalyName = LangStrResource.ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
            if (LedColorGamutInfo != null&& LedColorGamutInfo.TargetColorGamnut!=null)
            {
                // InitLEDColorGamut builds a new measured-gamut grid with names in the new
                // language, while InitColorGamutGridSource_Manual renames the manual rows in
                // place; ManualLEDColorGamutReturn tells rows apart by comparing names with
                // current-language strings, so the rows must carry current-language names.
                InitLEDColorGamut();
                InitColorGamutGridSource_Manual();
            }
        }
        /// <summary>
        /// 色域手动模式下 切换语言
        /// </summary>
        private void InitColorGamutGridSource_Manual()
        {
            // Rows are relabelled by position, not by their old name: index 0 red, 1 green, 2
            // blue, 3 white; rows past index 3 keep their names. The same row objects move into
            // the new list, so their values and RetrunResult handlers are kept.
            List<ColorGamutGrid> colorGamutGrids = new List<ColorGamutGrid>();
            if (ColorGamutGridSource_Manual != null)
            {
                for (int i = 0; i < ColorGamutGridSource_Manual.Count; i++)
                {
                    ColorGamutGrid colorGamutGrid = ColorGamutGridSource_Manual[i];
                    switch (i)
                    {
                        case 0:
                            colorGamutGrid.ColorName = LangStrResource.ModeBase.GetLangStrEx("红", "img_Red");
                            break;
                        case 1:
                            colorGamutGrid.ColorName = LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green");
                            break;
                        case 2:
                            colorGamutGrid.ColorName = LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue");
                            break;
                        case 3:
                            colorGamutGrid.ColorName = LangStrResource.ModeBase.GetLangStrEx("白", "img_White");
                            break;
                        default:
                            break;
                    }
                    colorGamutGrids.Add(colorGamutGrid);
                }
                // Assigning a new list through the property raises the ColorGamutGridSource_Manual
                // change notification, which renaming the rows alone would not; the old list is
                // emptied first, but its row objects live on in the new one.
                ColorGamutGridSource_Manual.Clear();
                ColorGamutGridSource_Manual = colorGamutGrids;
            }
        }
        #endregion

        #region 初始化方法
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public virtual bool Init(CollectModel temp)
        {
            // Looks up a saved record for the model's mode name and collect rate; a match goes to
            // InitParamsByFile, and anything else (no dictionary, an empty one, no usable match)
            // goes to InitParams, which stores a fresh record under temp. Every path that returns
            // yields true.
            if (CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality != null && CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Count > 0)
            {
                // When the first key is not a CollectModel the entries are taken to be in
                // serialized form: each key and value is parsed from its ToString text, entries
                // whose key fails to parse are dropped, and the dictionary is refilled with the
                // typed pairs. Only the first key decides whether every entry is converted.
                if (CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault().Key as CollectModel == null)
                {
                    var newData = new Dictionary<CollectModel, ImageEngineCollectInfo>();
                    
                    foreach (var item in CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality)
                    {
                        var key = JsonHelper.FromJson<CollectModel>(item.Key.ToString());
                        if (key != null)
                        {
                            newData[key] = JsonHelper.FromJson<ImageEngineCollectInfo>(item.Value.ToString());
                        }
                    }
                    // Clearing and refilling the same dictionary object keeps every holder of this
                    // shared reference pointed at the typed data.
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality?.Clear();
                    foreach (var item in newData)
                    {
                        CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Key] = item.Value;
                    }
                }
                // Matches on ModeName and CollectHz rather than object identity; kvTemp.Key is
                // null when nothing matches. The casts assume every key is a CollectModel by now.
                var kvTemp = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(x => ((CollectModel)x.Key).ModeName == temp.ModeName && ((CollectModel)x.Key).CollectHz == temp.CollectHz);
                if (kvTemp.Key != null)
                {
                    // IsComplete is copied from the stored key; when true it is re-checked against
                    // the record, where only BGrayCoeffs stands for the gamma data and only the
                    // measured RedPoint for the gamut data, and either missing turns it false. A
                    // stored false or null is kept as it is.
                    temp.IsComplete = ((CollectModel)kvTemp.Key).IsComplete;
                    if (temp.isComplete.HasValue && temp.isComplete.Value)
                    {
                        var savedInfo = kvTemp.Value as ImageEngineCollectInfo;
                        //伽马表或者色彩评估数据有一项缺失 验证不通过
                        if (savedInfo.FineGrayInfo != null && savedInfo.FineGrayInfo.BGrayCoeffs != null && savedInfo.FineGrayInfo.BGrayCoeffs.Count() > 0 && savedInfo.ColorGamutInfo!=null && savedInfo.ColorGamutInfo.LEDColorGamnut != null && savedInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                        {
                            temp.IsComplete = true;
                        }
                        else
                        {
                            temp.IsComplete = false;
                        }

                    }
                    // The entry is moved under the caller's model object, so later lookups by that
                    // object hit. The old key is removed before the new one is added, so an entry
                    // that is already under temp stays.
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Remove(kvTemp.Key);
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[temp] = kvTemp.Value;
                }
                // Looks the record up again by the same fields, now also skipping null keys; after
                // the move above this finds the entry stored under temp, and the as-cast yields
                // null when the value is not an ImageEngineCollectInfo, which sends control on to
                // InitParams.
                var value = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(x => (CollectModel)x.Key != null && ((CollectModel)x.Key).ModeName == temp.ModeName && ((CollectModel)x.Key).CollectHz == temp.CollectHz).Value as ImageEngineCollectInfo;
                if (value!=null)
                {
                    InitParamsByFile(value);
                    return true;
                }
            }
            // Reached with no dictionary, an empty one, or no usable record; InitParams overwrites
            // any entry under temp with an empty ImageEngineCollectInfo.
            InitParams(temp);
            return true;
        }
        /// <summary>
        /// 按文件初始化
        /// </summary>
        public void InitParamsByFile(ImageEngineCollectInfo tempValue)
        {
            //初始化历史采集和开关后结果
            InitHisCollect();
            // InitHisCollect has already run, so the history labels read "---" unless the saved
            // config supplies dates below.
            imageEngineCollectInfo = tempValue;
            ImageQualityConfig imageQualityConfig = tempValue.ImageQualityConfig;
            if (imageQualityConfig != null)
            {
                // The saved list is taken by reference, so Add, Remove and in-place changes made
                // later through ColourGamut_ItemSource also change the config's list.
                ColourGamut_ItemSource = imageQualityConfig.ColourGamut_ItemSource;
                if (ColourGamut_ItemSource != null)
                {
                    // 设置本地语言的通用色域名称

                    foreach (var item in ColourGamut_ItemSource)
                    {
                        if (item.Key == 0)
                        {
                            item.DispalyName = LangStrResource.ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
                        }
                    }
                    O_DefaultColorGamut = imageQualityConfig.O_DefaultColorGamut;
                    // Values read back from JSON are not ColorGamut instances; each is re-parsed
                    // from its string form so later casts to ColorGamut succeed.
                    foreach (var item in ColourGamut_ItemSource)
                    {
                        if (item.Value != null)
                        {
                            if (item.Value.GetType() != typeof(ColorGamut))
                                item.Value = item.Value == null ? null : JsonHelper.FromJson<ColorGamut>(item.Value.ToString());
                        }
                    }

                    if (ColourGamut_ItemSource.Count > 0)
                    {
                        // Selecting entry 0 runs the SelectColourGamut setter, which with
                        // equipment selected waits for a hardware upload, before LedColorGamutInfo
                        // is loaded further down.
                        SelectColourGamut = ColourGamut_ItemSource[0];
                    }
                }
                //判断是采集方案
                if (imageQualityConfig.CollectFun == CollectFunEnum.Advanced)
                {
                    // The mode is set before the collect items because each mode setter, when not
                    // editing, rewrites the item checkboxes; the saved item values below then
                    // overwrite those defaults. Only the matching mode flag is set; the other two
                    // keep their values.
                    IsAdvanceSelect = true;
                }
                else if (imageQualityConfig.CollectFun == CollectFunEnum.Auto)
                {
                    IsAutoSelect = true;
                }
                else { IsManualSelect = true; }

                //采集项
                IsBrightnessSelect = imageQualityConfig.IsBrightnessSelect;
                // The item setters cascade: ticking overwrite ticks colour temperature and gray,
                // and unticking colour temperature unticks overwrite. With saved overwrite true
                // and colour temperature false, overwrite is set true, then colour temperature
                // false clears it again, so the final state keeps overwrite only with colour
                // temperature and colour temperature only with gray.
                IsColorTemperatureOverwriteSelect = imageQualityConfig.IsColorTemperatureOverwriteSelect;
                IsColorTemperatureSelect = imageQualityConfig.IsColorTemperatureSelect;
                // Unless manual mode is on and this value is true, the setter sets
                // O_DefaultColorGamut to null, discarding the gamut loaded from the config above.
                IsColourGamutSelect = imageQualityConfig.IsColourGamutSelect;
                IsGrayLevelSelect = imageQualityConfig.IsGrayLevelSelect;
                // Its setter calls SendDyEngine, so loading a record can reach the hardware;
                // StrengLevel is loaded only on the next line, so a UServer send here uses the
                // strength held before this load.
                IsOpenDyEngine = imageQualityConfig.IsOpenDyEngine;
                StrengLevel = imageQualityConfig.StrengLevel;
                X = imageQualityConfig.X;
                Y = imageQualityConfig.Y;
                //判断该工程是否有卡系列的生成了文件，如果是第一次生成那么管理卡本身的数据
                if (!ON_OFF_State.Instance.IsGrayCoefficientEN)
                    ON_OFF_State.Instance.IsGrayCoefficientEN = imageQualityConfig.IsOGrayscale;
                // These shared switches are only turned on from the config, never off here: a flag
                // already true stays true whatever the saved value.
                if (!ON_OFF_State.Instance.IsXbitEN)
                    ON_OFF_State.Instance.IsXbitEN = imageQualityConfig.IsO22bit;

                // Replaces the "---" placeholders set by InitHisCollect with the saved collection
                // times.
                ColorGamutAddDate = imageQualityConfig.ColorGamutAddDate;
                GrayAddDate = imageQualityConfig.GrayAddDate;
                IsBrightTime = imageQualityConfig.IsBrightTime;
            }
            else
            {
                // Without a saved config the built-in list is used, and O_DefaultColorGamut, the
                // mode and the item flags keep their current values.
                ColourGamut_ItemSource = InitGolorGamutItemSource();
                if (ColourGamut_ItemSource != null)
                {
                    // 设置本地语言的通用色域名称

                    foreach (var item in ColourGamut_ItemSource)
                    {
                        if (item.Key == 0)
                        {
                            item.DispalyName = LangStrResource.ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
                        }
                    }
                    if (ColourGamut_ItemSource.Count > 0)
                    {
                        SelectColourGamut = ColourGamut_ItemSource[0];
                    }
                }
            }
            // Set through the property so the measured points are replotted; coverage labels are
            // then recomputed only when a target gamut was saved as well.
            LedColorGamutInfo = tempValue.ColorGamutInfo;
            if (lEDColorGamutInfo != null && lEDColorGamutInfo.TargetColorGamnut != null)
            {
                InitLEDColorGamut();
                // Falls back to the built-in list when the config supplied none, so every entry
                // with a key above 0 can be labelled.
                if (ColourGamut_ItemSource == null || !(ColourGamut_ItemSource.Count > 0))
                {
                    ColourGamut_ItemSource = InitGolorGamutItemSource();
                }
                foreach (var item in ColourGamut_ItemSource)
                {
                    if (item.Key > 0 && item.Value != null)
                    {
                        // Coverage of each target by the measured gamut; Item2 of the result feeds
                        // the label, so an Item2 of 0.8731 gives "Rec.709(87.31%)". A null result
                        // keeps the old label.
                        var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                        {
                            LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                            TargetColorGamnut = (ColorGamut)item.Value
                        });
                        if (coverage != null)
                        {
                            item.DispalyName = ((ColorGamut)item.Value).Name + "(" + (coverage.Item2 * 100).ToString("N2") + "%)";

                        }
                    }
                }
            }
            if (tempValue.LEDBrightInfo != null)
            {
                // BrightnessBefore is set first because the BrightnessAfter setter caps its value
                // at the current before-value; in manual mode that setter also rewrites
                // PeakBrightness, which the next line then overwrites with the saved peak.
                BrightnessBefore = tempValue.LEDBrightInfo.BeforeCorrectBrightness;
                BrightnessAfter = tempValue.LEDBrightInfo.AfterCorrectBrightness;
                PeakBrightness = tempValue.LEDBrightInfo.PeakBrightness;
                // The saved maximum is truncated to int and then clamped by the setter to the
                // rounded PeakBrightness.
                Max_Brightness = (int)tempValue.LEDBrightInfo.MaxBrightness;
            }
        }
        /// <summary>
        /// Fills the backing field with a hard-coded measured gamut stamped with the current local
        /// time; as a direct field write it replots nothing and raises no notification.
        /// </summary>
        private void InitLEDColorGamutInfo()
        {
            lEDColorGamutInfo  = new LEDColorGamutInfo();
            lEDColorGamutInfo.LEDColorGamnut = new ColorGamut();
            lEDColorGamutInfo.LEDColorGamnut.RedPoint = new OneColorPoint() { X = 0.69,Y = 0.3, Lum = 809.06 };
            lEDColorGamutInfo.LEDColorGamnut.GreenPoint = new OneColorPoint() { X = 0.17, Y = 0.73, Lum = 1796.57 };
            lEDColorGamutInfo.LEDColorGamnut.BluePoint = new OneColorPoint() { X = 0.13, Y = 0.08, Lum = 291.38 };
            lEDColorGamutInfo.LEDColorGamnut.WhitePoint = new OneColorPoint() { X = 0.69, Y = 0.3, Lum = 809.06 };
            lEDColorGamutInfo.Time = DateTime.Now.ToString();

        }
        /// <summary>
        /// 初始化色域grid控件
        /// </summary>
        private void InitLEDColorGamut()
        {
            try
            {
                // Rebuilds the read-only grid from the measured gamut in red, green, blue, white
                // order. Any exception, for example from a missing point, is swallowed and leaves
                // whatever was set before it.
                ColorGamutGridSource = new List<ColorGamutGrid>();
                ColorGamutGridSource.Add(new ColorGamutGrid()
                {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"),
                    Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum,
                    Cx = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X,
                    Cy = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y,
                });
                ColorGamutGridSource.Add(new ColorGamutGrid()
                {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"),
                    Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum,
                    Cx = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X,
                    Cy = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y,
                });
                ColorGamutGridSource.Add(new ColorGamutGrid()
                {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"),
                    Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum,
                    Cx = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X,
                    Cy = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y,
                });
                ColorGamutGridSource.Add(new ColorGamutGrid()
                {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("白", "img_White"),
                    Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum,
                    Cx = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X,
                    Cy = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y,
                });
                // Self-assignment raises the change notification after the Adds, since adding to a
                // List notifies nothing.
                ColorGamutGridSource = ColorGamutGridSource;
                
                // Chart coordinates are chromaticity times 400: a red point at (0.69, 0.30) plots
                // at (276, 120).
                R_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.RedPoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y * 400);
                G_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y * 400);
                B_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.BluePoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y * 400);
                // Only a non-zero red X and Y turn the measured triangle on; this method never
                // turns it off.
                if (R_OriginalGamut.X != 0 && R_OriginalGamut.Y != 0)
                {
                    OriginalGamutIsSHow = true;
                }
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// 手动色域Lum返回函数
        /// </summary>
        /// <param name="colorGamutGrid"></param>
        private void ManualLEDColorGamutReturn(ColorGamutGrid colorGamutGrid)
        {
            // Handler wired to each manual-grid row's RetrunResult. It colours the edited cells,
            // copies the row into O_DefaultColorGamut, checks white luminance against the RGB sum
            // and, for a red, green or blue row, recomputes the white row. Any exception, such as
            // from a null O_DefaultColorGamut or fewer than four rows, is swallowed.
            try
            {
                bool has = false;
                LEDColorType color = LEDColorType.R;
                //可能需要修正数值  //这边判断是否超出了极限值
                BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out has, out color);
                // When the boundary check reports false, each coordinate that differs from the
                // point stored before this edit turns yellow; when it reports true, red, green and
                // blue rows go back to black. The white row's coordinates are not recoloured here.
                if (!has)
                {
                    if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
                    {
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.RedPoint.X)
                        {
                            colorGamutGrid.CxForeColor = yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.RedPoint.Y)
                        {
                            colorGamutGrid.CyForeColor = yellowBrush;
                        }
                    }
                    else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
                    {
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.GreenPoint.X)
                        {
                            colorGamutGrid.CxForeColor = yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.GreenPoint.Y)
                        {
                            colorGamutGrid.CyForeColor = yellowBrush;
                        }
                    }
                    else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                    {
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.BluePoint.X)
                        {
                            colorGamutGrid.CxForeColor = yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.BluePoint.Y)
                        {
                            colorGamutGrid.CyForeColor = yellowBrush;
                        }
                    }

                }
                else
                {
                    if (colorGamutGrid.ColorName != LangStrResource.ModeBase.GetLangStrEx("白", "img_White"))
                    {
                        colorGamutGrid.CxForeColor = Brushes.Black;
                        colorGamutGrid.CyForeColor = Brushes.Black;
                    }
                }
                // The edited row replaces the stored point of its colour with a new OneColorPoint
                // holding the row's Cx, Cy and Lum.
                if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
                {
                    O_DefaultColorGamut.RedPoint = new OneColorPoint() { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = colorGamutGrid.Lum };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
                {
                    O_DefaultColorGamut.GreenPoint = new OneColorPoint() { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = colorGamutGrid.Lum };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                {
                    O_DefaultColorGamut.BluePoint = new OneColorPoint() { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = colorGamutGrid.Lum };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("白", "img_White"))
                {
                    O_DefaultColorGamut.WhitePoint = new OneColorPoint() { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = colorGamutGrid.Lum };

                }
                if (ColorGamutGridSource_Manual != null && ColorGamutGridSource_Manual.Count == 4)
                {
                    // White luminance must not exceed the sum of the three primaries, compared
                    // after rounding to 4 decimals. Example: 809.06 + 1796.57 + 291.38 = 2897.01
                    // against a white Lum of 809.06 keeps the white Lum cell black, and a white
                    // Lum above 2897.01 turns it yellow. The check is skipped unless the grid has
                    // exactly four rows.
                    if (Math.Round(ColorGamutGridSource_Manual[0].Lum + ColorGamutGridSource_Manual[1].Lum + ColorGamutGridSource_Manual[2].Lum, 4) >= ColorGamutGridSource_Manual[3].Lum)
                    {
                        ColorGamutGridSource_Manual[3].LumForeColor = Brushes.Black;
                    }
                    else
                        ColorGamutGridSource_Manual[3].LumForeColor = yellowBrush;
                }
                


                //因为手动参数可能要改变白点坐标   RGB三个色块一次都变了要变三次 会出bug 那怎么让根据三个参数的变化而变化

                //只有当前选中的值回调验证
                if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red")
                    || colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green")
                    || colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                {
                    // Editing the white row does not recompute it; each red, green or blue edit
                    // recomputes white from all three current rows.
                    GetWhiteColorPoint();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 计算白色数据
        /// </summary>
        private void GetWhiteColorPoint()
        {
            //计算白两点的色差
            //红色
            double redLum = ColorGamutGridSource_Manual[0].Lum;
            // Reads rows 0–2 as red, green and blue and writes row 3, so
            // ColorGamutGridSource_Manual must hold at least four rows; a zero Cy in any primary
            // divides by zero.
            double redCx = ColorGamutGridSource_Manual[0].Cx;
            double redCy = ColorGamutGridSource_Manual[0].Cy;
            //绿色
            double greenLum = ColorGamutGridSource_Manual[1].Lum;
            double greenCx = ColorGamutGridSource_Manual[1].Cx;
            double greenCy = ColorGamutGridSource_Manual[1].Cy;
            //蓝色
            double blueLum = ColorGamutGridSource_Manual[2].Lum;
            double blueCx = ColorGamutGridSource_Manual[2].Cx;
            double blueCy = ColorGamutGridSource_Manual[2].Cy;

            //X坐标
            double redLum_x = redCx / redCy * redLum;
            // Each primary is turned from (x, y, luminance) into XYZ: X = x / y · Lum, Y = Lum, Z
            // = (1 − x − y) / y · Lum. Red (0.69, 0.30, 809.06) gives X ≈ 1860.84 and Z ≈ 26.97.
            double greenLum_x = greenCx / greenCy * greenLum;
            double blueLum_x = blueCx / blueCy * blueLum;

            //Y坐标
            double redLum_y = redLum;
            double greenLum_y = greenLum;
            double blueLum_y = blueLum;

            //Z坐标
            double redLum_z = (1 - redCx - redCy) / redCy * redLum;
            double greenLum_z = (1 - greenCx - greenCy) / greenCy * greenLum;
            double blueLum_z = (1 - blueCx - blueCy) / blueCy * blueLum;

            // White is the sum of the three primaries in XYZ, projected back to chromaticity. With
            // the default manual points the sums are X ≈ 2752.71, Y = 2897.01 and Z ≈ 3150.45, so
            // Cx ≈ 0.3128, Cy ≈ 0.3292 and Lum = 2897.01.
            double whiteLum_x = redLum_x + greenLum_x + blueLum_x;
            double whiteLum_y = redLum_y + greenLum_y + blueLum_y;
            double whiteLum_z = redLum_z + greenLum_z + blueLum_z;
            //Cx计算公式：新的色彩黑眼圈坐标点X坐标/(新的色彩黑眼圈坐标点X坐标+新的色彩黑眼圈坐标点Y坐标+新的色彩黑眼圈坐标点Z坐标)
            double whiteCx = whiteLum_x / (whiteLum_x + whiteLum_y + whiteLum_z);
            //Cy计算公式：新的色彩黑眼圈坐标点Y坐标/(新的色彩黑眼圈坐标点X坐标+新的色彩黑眼圈坐标点Y坐标+新的色彩黑眼圈坐标点Z坐标)
            double whiteCy = whiteLum_y / (whiteLum_x + whiteLum_y + whiteLum_z);
            //Lum赋值用原始亮度值的
            double whiteLum = whiteLum_y;
            // Values are rounded to 4 decimals, so the Lum check in ManualLEDColorGamutReturn
            // compares a rounded white against a rounded RGB sum and the two then match.
            ColorGamutGridSource_Manual[3].Lum = Math.Round(whiteLum, 4);
            ColorGamutGridSource_Manual[3].Cx = Math.Round(whiteCx, 4);
            ColorGamutGridSource_Manual[3].Cy = Math.Round(whiteCy, 4);
        }

        /// <summary>
        /// 默认初始化显示方法
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public virtual void InitParams(CollectModel temp)
        {
            // Resets the panel to defaults for a model with no usable saved record; the
            // null-conditional clears leave chart collections that were never set alone.
            PhaseChartValues?.Clear();
            PhaseChartValuesBlue?.Clear();
            PhaseChartValuesGreen?.Clear();

            //设置列表显示数据配置
            CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[temp] = new ImageEngineCollectInfo();
            // The empty record registered just above replaces any entry stored under temp.
            // Selecting key 0 runs the SelectColourGamut setter, which with equipment selected can
            // upload to hardware using the LedColorGamutInfo still held, since that is cleared
            // only further down.
            ColourGamut_ItemSource = InitGolorGamutItemSource();
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            BrightnessBur = false;
            BrightnessBefore = 0;
            BrightnessAfter = 0;
            IsEnbleEdit = false;
            IsManualSelect = false;
            IsAdvanceSelect = false;
            // Auto is set last so its setter, when not editing, ticks gamut, brightness, gray and
            // colour temperature and unticks overwrite; setting Manual and Advance to false
            // beforehand triggers none of their resets, which run only on true.
            IsAutoSelect = true;
            LedColorGamutInfo = null;
            ColorGamutGridSource = null;
            ColorCoverage = string.Empty;
            ColorUtilizationRate = string.Empty;
            WhiteDotCoordinate = string.Empty;
            WhiteDotCoordinatePoint = new Point(0, 0);
            WhiteLum = 0;
            WhiteLumStr = "0 nit";
            ColorGamutAddDate = string.Empty;
            if (!ON_OFF_State.Instance.IsXbitEN)
                ON_OFF_State.Instance.IsXbitEN = false;
            if (!ON_OFF_State.Instance.IsGrayCoefficientEN)
                ON_OFF_State.Instance.IsGrayCoefficientEN = false;

            // Max_Brightness is set before PeakBrightness, so it is first clamped to the old peak
            // and then moved to 750 by PeakBrightness 1500. Example: with an old peak of 600 the
            // first line stores 600 and the next line stores 750.
            Max_Brightness = 750;
            PeakBrightness = 1500;
            IsOpenDyEngine = false;
            StrengLevel = 8;
        }

        /// <summary>
        /// 初始化色域列表
        /// </summary>
        /// <returns></returns>
        protected ObservableCollection<KeyAndValue> InitGolorGamutItemSource()
        {
            // Builds a new list on every call: key 0 is the measured gamut with a null Value, and
            // keys 1–9 are fixed standard gamuts whose display names carry a 0.00% placeholder
            // until coverage is computed. OpColorCustom gives a new gamut the key equal to the
            // list count, 10 for this fresh list.
            return new ObservableCollection<KeyAndValue>()
            {
                new KeyAndValue { Key = 0,DispalyName = LangStrResource.ModeBase.GetLangStrEx("原始色域","img_OriginGamut")},
                new KeyAndValue { Key = 1,Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 692.57184699356, X = 0.64, Y = 0.33 }
                    ,GreenPoint = new OneColorPoint { Lum = 2194.314185390092, X = 0.3, Y = 0.6 }
                    ,BluePoint = new OneColorPoint { Lum = 233.1139676163, X = 0.15, Y = 0.06 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name="Rec.709"}  , DispalyName = "Rec.709(0.00%)" },
                new KeyAndValue { Key = 2,Value =new ColorGamut {  RedPoint = new OneColorPoint { Lum = 900, X = 0.708, Y = 0.292 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.17, Y = 0.797 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.131, Y = 0.046 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name = "Rec.2020"}  , DispalyName = "Rec.2020(0.00%)"},
                new KeyAndValue { Key = 3,Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 900, X = 0.63, Y = 0.34 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.31, Y = 0.595 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.155, Y = 0.07 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name = "Rec.601-525"}  , DispalyName = "Rec.601-525(0.00%)" },
                new KeyAndValue { Key = 4,Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 900, X = 0.64, Y = 0.33 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.29, Y = 0.6 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.15, Y = 0.06 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name = "Rec.601-625"}  , DispalyName = "Rec.601-625(0.00%)"},
                new KeyAndValue { Key = 5,Value =new ColorGamut {   RedPoint = new OneColorPoint { Lum = 900, X = 0.68, Y = 0.32 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.265, Y = 0.69 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.15, Y = 0.06 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.314, Y = 0.351 }, Name = "DCI-P3"}  , DispalyName = "DCI-P3(0.00%)"},
                new KeyAndValue { Key = 6,Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 900, X = 0.67, Y = 0.33 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.21, Y = 0.71 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.14, Y = 0.08 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.31, Y = 0.316 }, Name = "NTSC"} , DispalyName = "NTSC(0.00%)" },
                new KeyAndValue { Key = 7, Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 900, X = 0.625, Y = 0.34 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.28, Y = 0.595 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.155, Y = 0.07 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name = "PAL"} , DispalyName = "PAL(0.00%)" },
                new KeyAndValue { Key = 8,Value =new ColorGamut {   RedPoint = new OneColorPoint { Lum = 900, X = 0.64, Y = 0.33 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.21, Y = 0.71 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.15, Y = 0.06 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 },Name = "AdobeRGB"}  , DispalyName = "AdobeRGB(0.00%)" },
                new KeyAndValue { Key = 9, Value =new ColorGamut { RedPoint = new OneColorPoint { Lum = 900, X = 0.64, Y = 0.33 }
                    ,GreenPoint = new OneColorPoint { Lum = 1900, X = 0.3, Y = 0.6 }
                    ,BluePoint = new OneColorPoint { Lum = 320, X = 0.15, Y = 0.06 },WhitePoint=new OneColorPoint { Lum = 3120, X = 0.3127, Y = 0.329 }, Name = "sRGB"} , DispalyName = "sRGB(0.00%)" },
            };
        }
        #endregion
        #region 灰度曲线显示
        /// <summary>
        /// 灰度曲线数据（红）
        /// </summary>
        private ChartValues<GrayLineDataModel> phaseChartValues;

        /// <summary>
        /// 灰度曲线数据（青）
        /// </summary>
        private ChartValues<GrayLineDataModel> phaseChartValuesBlue;

        /// <summary>
        /// 灰度曲线数据（绿）
        /// </summary>
        private ChartValues<GrayLineDataModel> phaseChartValuesGreen;
        /// <summary>
        /// 灰度曲线数据（红）
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValues { get => phaseChartValues; set => phaseChartValues = value; }
        /// <summary>
        /// 灰度曲线数据（青）
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValuesBlue { get => phaseChartValuesBlue; set => phaseChartValuesBlue = value; }
        /// <summary>
        /// 灰度曲线数据（绿）
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValuesGreen { get => phaseChartValuesGreen; set => phaseChartValuesGreen = value; }
        /// <summary>
        /// 设置红线数据
        /// </summary>
        /// <param name="grayLineDataModel"></param>
        public void SetPhaseValue(GrayLineDataModel grayLineDataModel)
        {
            // Broadcasts the data point through the MvvmLight default Messenger to any recipient
            // registered for GrayLineDataModel; nothing is stored here.
            Messenger.Default.Send(grayLineDataModel);
        }
        #endregion
        #region 屏体亮度
        /// <summary>
        /// 屏体亮度
        /// </summary>

        /// <summary>
        /// 屏体亮度
        /// </summary>
        public bool BrightnessBur
        {
            get { return brightnessBur; }
            set
            {
                brightnessBur = value;
                RaisePropertyChanged("BrightnessBur");
            }
        }
        /// <summary>
        /// 亮度（矫正后）
        /// </summary>
        private double brightnessAfter;

        /// <summary>
        /// 亮度（矫正后）
        /// </summary>
        public double BrightnessAfter
        {
            get { return brightnessAfter; }
            set
            {
                //不超过矫正前
                if (value <= brightnessBefore)
                {
                    // The after-correction value is capped at the current before-value: with
                    // BrightnessBefore at 1200, setting 1500 stores 1200. The cap uses the value
                    // held now, so BrightnessBefore must be set first.
                    brightnessAfter = value;
                }
                else
                    brightnessAfter = brightnessBefore;
                // Runs on every set with the manual-mode flag; outside manual mode nothing else
                // changes.
                UpdatePeakBrightness(isManualSelect);
                RaisePropertyChanged("BrightnessAfter");
            }
        }

        /// <summary>
        /// 更新峰值亮度和最大亮度
        /// </summary>
        /// <param name="isMannualSelect"></param>
        private void UpdatePeakBrightness(bool isMannualSelect)
        {
            //手动模式下联动峰值亮度和最大亮度
            if (isMannualSelect)
            {
                // In manual mode the peak follows the corrected brightness and the maximum is half
                // of it, truncated: 1201 gives a peak of 1201 and a maximum of 600. The
                // PeakBrightness setter already sets that maximum, and the next line sets the same
                // value again.
                PeakBrightness = brightnessAfter;
                Max_Brightness = (int)(brightnessAfter / 2);
            }

        }
        /// <summary>
        /// 亮度（矫正前）
        /// </summary>
        private double brightnessBefore;

        /// <summary>
        /// 亮度（矫正前）
        /// </summary>
        public double BrightnessBefore
        {
            get { return brightnessBefore; }
            set
            {
                // Lowering the before-value does not re-cap an after-value that now exceeds it.
                brightnessBefore = value;
                RaisePropertyChanged("BrightnessBefore");
            }
        }
        #endregion
        #region 色彩评估
        /// <summary>
        /// 色彩评估方法
        /// </summary>
        private RelayCommand _colorAssess;

        /// <summary>
        /// 色彩评估事件
        /// </summary>
        public RelayCommand ColorAssess
        {
            get
            {
                // Created once on first access and reused afterwards; it runs OpColorAssess.
                return _colorAssess
                    ?? (_colorAssess = new RelayCommand(OpColorAssess, false));
            }
        }

        /// <summary>
        /// 色彩评估弹出页面
        /// </summary>
        public void OpColorAssess()
        {
            // Refuses with a warning, in this order, when the receiver card runs in multi-mode
            // high-bit gamma, when no light gun is connected or no equipment is selected, and when
            // no measured gamut exists. Otherwise it opens a modal dialog seeded with this panel's
            // gamut data.
            if (ConstFunctionList.Instance.IsMultiModeHighBitGamma)
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("该接收卡暂不支持色彩评估。", "img_nosupportColor"), NovaMessageBoxImage.Warning);
            }
            else if (LightGunCommon.Instance.LightGunCommand == null || !LightGunCommon.Instance.LightGunCommand.IsConnected
                || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count <= 0)
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先连接光枪或检查设备连接。", "img_PlsConnGunOrDeviceFirst"), NovaMessageBoxImage.Warning);
            }
            else
            {
                #region 调试中
                
                 if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)
                 {
                    if (LedColorGamutInfo == null || LedColorGamutInfo.LEDColorGamnut == null)
                    {
                         NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先进行色域采集", "img_PlsCollectGamautFirst"), NovaMessageBoxImage.Warning);
                        return;
                    }
                    ColorAssess colorAssess = new ColorAssess();

                    ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource = new ObservableCollection<KeyAndValue>();
                    // The dialog gets new KeyAndValue copies of every entry except key 0, sharing
                    // the same ColorGamut values, so renaming the copies below leaves this list's
                    // labels untouched.
                    foreach (var item in ColourGamut_ItemSource)
                    {
                        if (item.Key!=0)
                            ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource.Add(new KeyAndValue()
                            {
                                Key = item.Key,
                                Value = item.Value,
                                DispalyName = item.DispalyName
                            });
                    }
                    // Copies show the plain gamut Name without the coverage suffix; every Value is
                    // cast to ColorGamut, so values must already be parsed.
                    foreach (var item in ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource)
                    {
                        item.DispalyName = ((ColorGamut)item.Value).Name;
                    }
                    ((ColorAssess_VM)colorAssess.DataContext).LedColorGamutInfo = LedColorGamutInfo;
                    ((ColorAssess_VM)colorAssess.DataContext).SelectColourGamut = SelectColourGamut;
                    if (ColorUtilizationRate != null && ColorCoverage != null)
                    {
                        ((ColorAssess_VM)colorAssess.DataContext).ColorUtilizationRate = ColorUtilizationRate;
                        ((ColorAssess_VM)colorAssess.DataContext).ColorCoverage = ColorCoverage;
                    }
                    ((ColorAssess_VM)colorAssess.DataContext).Action = (KeyValue) =>
                    {
                        // When the dialog reports a choice, the entry with the same key in this
                        // list is selected, which runs the SelectColourGamut setter and its
                        // hardware upload.
                        SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == KeyValue.Key);

                    };

                    // Blocks until the dialog closes.
                    colorAssess.ShowDialog();
                 }
                #endregion
            }

        }
        #endregion
        #region 自定义校色方法
        /// <summary>
        /// 手动色彩方法
        /// </summary>
        private RelayCommand _colorcustom;

        /// <summary>
        /// 自定义校色事件
        /// </summary>
        public RelayCommand Colorcustom
        {
            get
            {
                return _colorcustom
                    ?? (_colorcustom = new RelayCommand(() =>
                    {

                        // Command wrapper for OpColorCustom, created on first access.
                        OpColorCustom();
                    }, false));
            }
        }
        /// <summary>
        /// 同步开关
        /// </summary>
        public bool SynSetting
        {
            get { return _synSetting; }
            set
            {
                _synSetting = value;
                RaisePropertyChanged("SynSetting");

            }
        }
        /// <summary>
        /// 同步设置方法
        /// </summary>
        private RelayCommand _synSettingCommand;

        /// <summary>
        /// 同步设置方法
        /// </summary>
        public RelayCommand SynSettingCommand
        {
            get
            {
                // Pushes this panel's current settings one way to the SynSettingEvent subscriber;
                // nothing happens when no handler is attached.
                return _synSettingCommand
                    ?? (_synSettingCommand = new RelayCommand(() =>
                    {
                        //数据携带方单向传递
                        SynSettingEvent?.Invoke(_synSetting, GetCollectFunEnum(), GetCollectTypeList(), new Point(X, Y),new Tuple<double, double>(BrightnessBefore, BrightnessAfter));

                    }, false));
            }
        }
        /// <summary>
        /// 获取采集项
        /// </summary>
        /// <returns></returns>
        private List<CollectTypeEnum> GetCollectTypeList()
        {
            // Builds the list in a fixed order (gamut, luminance, gray, white replace, white
            // overwrite), one entry per ticked item; with nothing ticked the list is empty.
            List<CollectTypeEnum> collectTypes = new List<CollectTypeEnum>();
            if (IsColourGamutSelect)
            {
                collectTypes.Add(CollectTypeEnum.Color);
            }
            if (IsBrightnessSelect)
            {
                collectTypes.Add(CollectTypeEnum.Luminace);

            }
            if (IsGrayLevelSelect)
            {
                collectTypes.Add(CollectTypeEnum.Gray);

            }
            if (IsColorTemperatureSelect)
            {
                collectTypes.Add(CollectTypeEnum.WhiteReplace);

            }
            if (IsColorTemperatureOverwriteSelect)
            {
                collectTypes.Add(CollectTypeEnum.WhiteOverwrite);

            }
            return collectTypes;
        }
        /// <summary>
        /// 获取采集方法
        /// </summary>
        /// <returns></returns>
        private CollectFunEnum GetCollectFunEnum()
        {
            // Manual wins over Advanced when both flags are set; with neither, Auto is returned
            // even if IsAutoSelect is false.
            if (IsManualSelect)
            {
                return CollectFunEnum.Manual;
            }
            else if (IsAdvanceSelect)
            {
                return CollectFunEnum.Advanced;
            }
            return CollectFunEnum.Auto;
        }
        /// <summary>
        /// 同步采集方式
        /// </summary>
        /// <param name="collectFunEnum"></param>
        public void  SynCollectFun(CollectFunEnum collectFunEnum)
        {
            // Applies a synced method, writing each flag only when it differs so setters run only
            // on real changes. Turning the target flag on runs its setter's checkbox defaults when
            // not editing, so when the mode changes, a SynCollectType call made after this one
            // keeps the synced items, while one made before would be overwritten.
            switch (collectFunEnum)
            {
                case CollectFunEnum.Manual:
                    if (IsAutoSelect)
                        IsAutoSelect = false;
                    if (!IsManualSelect)
                        IsManualSelect = true;
                    if (IsAdvanceSelect)
                        IsAdvanceSelect = false;
                    break;
                case CollectFunEnum.Advanced:
                    if (IsAutoSelect)
                        IsAutoSelect = false;
                    if (IsManualSelect)
                        IsManualSelect = false;
                    if (!IsAdvanceSelect)
                        IsAdvanceSelect = true;
                    break;
                case CollectFunEnum.Auto:
                default:
                    if (!IsAutoSelect)
                        IsAutoSelect = true;
                    if (IsManualSelect)
                        IsManualSelect = false;
                    if (IsAdvanceSelect)
                        IsAdvanceSelect = false;
                    break;
            }
        }
        /// <summary>
        /// 同步采集类型
        /// </summary>
        /// <param name="collectTypeList"></param>
        public void SynCollectType(List<CollectTypeEnum> collectTypeList)
        {
        
            // Clears every ticked item missing from the list first, then ticks the listed ones;
            // collectTypeList must not be null. Cascades still apply: for a list holding only
            // WhiteOverwrite, gray is cleared (clearing colour temperature and overwrite), then
            // overwrite is ticked, which ticks colour temperature and gray again, so three items
            // end up ticked.
            if (!collectTypeList.Contains(CollectTypeEnum.Color)&&IsColourGamutSelect)
                IsColourGamutSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.Luminace) && IsBrightnessSelect)
                IsBrightnessSelect = false;
            if(!collectTypeList.Contains(CollectTypeEnum.Gray) && IsGrayLevelSelect)
                IsGrayLevelSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.WhiteReplace) && IsColorTemperatureSelect)
                IsColorTemperatureSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.WhiteOverwrite) && IsColorTemperatureOverwriteSelect)
                IsColorTemperatureOverwriteSelect = false;
            foreach (var item in collectTypeList)
            {
                switch (item)
                {
                    case CollectTypeEnum.Color:
                        if (!IsColourGamutSelect)
                            IsColourGamutSelect = true;
                        break;
                    case CollectTypeEnum.Luminace:
                        if (!IsBrightnessSelect)
                            IsBrightnessSelect = true;
                        break;
                    case CollectTypeEnum.Gray:
                        if (!IsGrayLevelSelect)
                            IsGrayLevelSelect = true;
                        break;
                    case CollectTypeEnum.WhiteReplace:
                        if (!IsColorTemperatureSelect)
                            IsColorTemperatureSelect = true;
                        break;
                    case CollectTypeEnum.WhiteOverwrite:
                        if (!IsColorTemperatureOverwriteSelect)
                            IsColorTemperatureOverwriteSelect = true;
                        break;
                 
                    default:
                        break;

                }
            }

        }

        /// <summary>
        /// 同步色彩设置X,Y轴
        /// </summary>
        /// <param name="point"></param>
        public void SynColorTemptureXY(Point point)
        {
            // Each axis is written only when it differs, so an unchanged coordinate raises no
            // change notification.
            if(X!=point.X)
                    X=point.X;
            if (Y != point.Y)
                Y = point.Y;

        }
        /// <summary>
        /// 编辑自定义校色方法
        /// </summary>
        private RelayCommand _editcolorcustom;

        /// <summary>
        /// 自定义校色事件
        /// </summary>
        public RelayCommand Editcolorcustom
        {
            get
            {
                // Command for EditColorCustomOp, created on first access.
                return _editcolorcustom

                    ?? (_editcolorcustom = new RelayCommand(EditColorCustomOp, false));
            }
        }
        /// <summary>
        /// 是否启用编辑
        /// </summary>
        public bool IsEnbleEdit
        {
            get { return isEnbleEdit; }
            set
            {
                isEnbleEdit = value;
                RaisePropertyChanged("IsEnbleEdit");
            }
        }
		public bool TargetGamutIsOpen { 
			get=> targetGamutIsOpen;
			set {
                targetGamutIsOpen = value;
                RaisePropertyChanged("TargetGamutIsOpen");
            }
		}
        /// <summary>
        /// 目标色域控制是否可用
        /// </summary>
        public bool TargetGamutIsEnable
        {
            // Set together with TargetGamutIsOpen by SelectColourGamut: false for key 0, true
            // otherwise.
            get { return targetGamutIsEnable; }
            set
            {
                targetGamutIsEnable = value;
                RaisePropertyChanged("TargetGamutIsEnable");
            }
        }
        /// <summary>
        /// 编辑自定义校色
        /// </summary>
        public void EditColorCustomOp()
        {
            // Edits the selected custom gamut in a modal dialog. SelectColourGamut must hold a
            // ColorGamut value: for key 0, whose Value is null, reading Name throws. The measured
            // gamut is offered as a baseline only when all four of its points exist.
            AddCustomColourGamut addCustomColourGamut = new AddCustomColourGamut();
            if (lEDColorGamutInfo!=null&& lEDColorGamutInfo.LEDColorGamnut!=null
             && lEDColorGamutInfo.LEDColorGamnut.RedPoint!=null
             && lEDColorGamutInfo.LEDColorGamnut.GreenPoint != null
             && lEDColorGamutInfo.LEDColorGamnut.BluePoint != null
             && lEDColorGamutInfo.LEDColorGamnut.WhitePoint != null)
            {
                // The baseline is a copy of the measured points under key 10 with a fixed name;
                // this edit path passes true as the second argument, while OpColorCustom passes
                // false.
                addCustomColourGamut.SetOriginalColorGamut(new KeyAndValue
                {
                    Key = 10,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y,
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y,
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y,
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y,
                        },
                        Name="原始色域"
                    },
                    DispalyName=LangStrResource.ModeBase.GetLangStrEx("以原始色域为基准", "img_BaseOriginalColor"),
                },true);
            }
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).Title = LangStrResource.ModeBase.GetLangStrEx("编辑自定义色域", "img_editColor");
            // The selected entry is captured once; the callback and the reselection after the
            // dialog use this reference and its key, not whatever is selected later.
            KeyAndValue value = SelectColourGamut;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorDisName = ((ColorGamut)value.Value).Name;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).isEdit = true;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorGamutGridSource = new List<ColorGamutGrid>() {
                new ColorGamutGrid() {
                    // These rows start from the selected gamut's points and report changes to the
                    // dialog's own ManualColorGamutReturn, not to this class's handlers.
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"),
                    Lum =((ColorGamut)value.Value).RedPoint.Lum,
                    Cx = ((ColorGamut)value.Value).RedPoint.X,
                    Cy = ((ColorGamut)value.Value).RedPoint.Y,
                    RetrunResult = ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn
                },
                new ColorGamutGrid() {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"),
                    Lum = ((ColorGamut)value.Value).GreenPoint.Lum,
                    Cx = ((ColorGamut)value.Value).GreenPoint.X,
                    Cy = ((ColorGamut)value.Value).GreenPoint.Y,
                    RetrunResult = ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn
                },
                new ColorGamutGrid() {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"),
                    Lum = ((ColorGamut)value.Value).BluePoint.Lum,
                    Cx = ((ColorGamut)value.Value).BluePoint.X,
                    Cy = ((ColorGamut)value.Value).BluePoint.Y,
                    RetrunResult = ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn
                },
                new ColorGamutGrid() {
                    ColorName = LangStrResource.ModeBase.GetLangStrEx("白", "img_White"),
                    Lum = ((ColorGamut)value.Value).WhitePoint.Lum,
                    Cx = ((ColorGamut)value.Value).WhitePoint.X,
                    Cy = ((ColorGamut)value.Value).WhitePoint.Y,
                    RetrunResult = ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn
                }
            };
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).R_TargetGamut = new Point(((ColorGamut)value.Value).RedPoint.X * 400, ((ColorGamut)value.Value).RedPoint.Y * 400);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).G_TargetGamut = new Point(((ColorGamut)value.Value).GreenPoint.X * 400, ((ColorGamut)value.Value).GreenPoint.Y * 400);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).B_TargetGamut = new Point(((ColorGamut)value.Value).BluePoint.X * 400, ((ColorGamut)value.Value).BluePoint.Y * 400);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).IsMouseUp = false;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn(((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorGamutGridSource[0]);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn(((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorGamutGridSource[1]);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn(((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorGamutGridSource[2]);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ManualColorGamutReturn(((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).ColorGamutGridSource[3]);
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).IsMouseUp = true;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).SendColor();

            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).isEdit = false;
            ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).Action = (KeyValue) =>
            {
                // A result that is null, has no Value or has a non-ColorGamut Value is only
                // logged. A name clash with any other entry, skipping the entry under edit by key,
                // shows an error and changes nothing.
                if (!(KeyValue != null && KeyValue.Value != null && KeyValue.Value as ColorGamut != null))
                {
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = "新增自定义色域数据异常。"
                    });
                }
                else if (ColourGamut_ItemSource.Any(x => x.Key != value.Key && x.Value != null && ((ColorGamut)x.Value).Name == ((ColorGamut)KeyValue.Value).Name))
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("自定义色域名称重复", "image_customReName"), NovaMessageBoxImage.Error);
                }
                else
                {
                    // The edited gamut takes over the old key; the old entry is removed by
                    // reference and the new one appended, so an edited gamut moves to the end of
                    // the list while the set of keys stays the same.
                    KeyValue.Key = value.Key;
                    ColourGamut_ItemSource.Remove(value);
                    var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                    {
                        LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                        TargetColorGamnut = (ColorGamut)KeyValue.Value
                    });
                    if (coverage != null)
                    {
                        KeyValue.DispalyName = ((ColorGamut)KeyValue.Value).Name + "(" + (coverage.Item2 * 100).ToString("N2") + "%)";
                    }
                    ColourGamut_ItemSource.Add(KeyValue);
                }
            };
            addCustomColourGamut.ShowDialog();

            // Reselects by the captured key whether or not the dialog changed the entry,
            // re-running the SelectColourGamut setter and its hardware upload. If no entry has
            // that key, the selection becomes null and the setter only stores it.
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == value.Key);
        }
        /// <summary>
        /// 删除自定义校色方法
        /// </summary>
        private RelayCommand _delcolorcustom;

        /// <summary>
        /// 删除自定义校色事件
        /// </summary>
        public RelayCommand Delcolorcustom
        {
            get
            {
                return _delcolorcustom

                    ?? (_delcolorcustom = new RelayCommand(DeleteColorCustom, false));
            }
        }
        /// <summary>
        /// 删除自定义校色
        /// </summary>
        public void DeleteColorCustom()
        {
            // Removes the selected entry by reference and renumbers the rest 0, 1, 2 … in list
            // order, so keys stay contiguous for OpColorCustom's count-based key. Example:
            // deleting key 10 from keys 0–11 turns key 11 into 10; deleting a built-in shifts
            // every later key down as well.
            KeyAndValue value = SelectColourGamut;
            ColourGamut_ItemSource.Remove(value);
            ObservableCollection<KeyAndValue> tempGamut = new ObservableCollection<KeyAndValue>();
            int keyTemp = 0;
            foreach (var item in ColourGamut_ItemSource)
            {
                tempGamut.Add(new KeyAndValue()
                {
                    Key = keyTemp,
                    Value = item.Value,
                    DispalyName = item.DispalyName
                });
                keyTemp++;
            }

            // The old collection is emptied before the renumbered copy replaces it; the copies
            // carry only Key, Value and DispalyName.
            ColourGamut_ItemSource.Clear();
            ColourGamut_ItemSource = tempGamut;
            // Key 0 is reselected, which runs the setter's hardware upload for the measured gamut
            // when equipment is selected.
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            RaisePropertyChanged("DeleteColorCustom");
        }

        /// <summary>
        /// 自定义校色弹出
        /// </summary>
        public void OpColorCustom()
        {
            // Adds a custom gamut through a modal dialog, but only when the measured gamut has all
            // four points; otherwise it only warns.
            AddCustomColourGamut addCustomColourGamut = new AddCustomColourGamut();
            if (lEDColorGamutInfo != null && lEDColorGamutInfo.LEDColorGamnut != null
              && lEDColorGamutInfo.LEDColorGamnut.RedPoint != null
             && lEDColorGamutInfo.LEDColorGamnut.GreenPoint != null
             && lEDColorGamutInfo.LEDColorGamnut.BluePoint != null
             && lEDColorGamutInfo.LEDColorGamnut.WhitePoint != null)
            {
                addCustomColourGamut.SetOriginalColorGamut(new KeyAndValue
                {
                    Key = 10,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y,
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y,
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y,
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum,
                            X = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X,
                            Y = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y,
                        },
                        Name="原始色域"
                    },
                    DispalyName=LangStrResource.ModeBase.GetLangStrEx("以原始色域为基准", "img_BaseOriginalColor")
                },false);

                ((AddCustomColourGamut_VM)addCustomColourGamut.DataContext).Action = (KeyValue) =>
                {
                    // Invalid results are logged; a name already used by any entry with a Value is
                    // refused. Key 0 has no Value and is never compared.
                    if (!(KeyValue != null && KeyValue.Value != null && KeyValue.Value as ColorGamut != null))
                    {
                        LogHelper.WriteLog(new MsgInfo
                        {
                            Content = "新增自定义色域数据异常。"
                        });
                    }
                    else if (ColourGamut_ItemSource.Any(x => x.Value != null && ((ColorGamut)x.Value).Name == ((ColorGamut)KeyValue.Value).Name))
                    {
                        NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("自定义色域名称重复", "image_customReName"), NovaMessageBoxImage.Error);
                    }
                    else
                    {
                        // The new key is the current count, which is the next free key while keys
                        // run 0 … n−1. Keys above 28 are refused, so the list holds at most 29
                        // entries: with keys 0–9 built in, the 20th custom gamut (count 29) is the
                        // first refused.
                        KeyValue.Key = ColourGamut_ItemSource.Count();
                        if (KeyValue.Key > 28)
                        {
                            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("添加自定义色域过多，请删除后添加", "img_AddColorMore"), NovaMessageBoxImage.Error);
                        }
                        else
                        {
                            var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                            {
                                LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                                TargetColorGamnut = (ColorGamut)KeyValue.Value
                            });
                            if (coverage != null)
                            {
                                // Coverage by the measured gamut is appended to the label when
                                // available, so an Item2 of 0.912 gives the name followed by
                                // "(91.20%)".
                                KeyValue.DispalyName = ((ColorGamut)KeyValue.Value).Name + "(" + (coverage.Item2 * 100).ToString("N2") + "%)";
                            }
                            ColourGamut_ItemSource.Add(KeyValue);
                        }


                    }
                };

                addCustomColourGamut.ShowDialog();

                // Reselects the entry with the current key, which re-runs the setter and its
                // upload for the same gamut; SelectColourGamut must not be null here.
                SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == SelectColourGamut.Key);
            }

            else
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先进行色域采集", "img_PlsCollectGamautFirst"), NovaMessageBoxImage.Warning);


            }
        }
        #endregion
        #region 参数
        /// <summary>
        /// 是否开启了自动采集方案
        /// </summary>
        private bool isAutoSelect;

        /// <summary>
        ///是否开启手动采集方案
        /// </summary>
        private bool isManualSelect;

        /// <summary>
        ///是否开启高级采集方案
        /// </summary>
        private bool isAdvanceSelect;

        /// <summary>
        /// Backing fields of the five collect items; their setters cascade so that overwrite
        /// implies colour temperature, which implies gray.
        /// </summary>
        private bool isColourGamutSelect;
        private bool isBrightnessSelect;
        private bool isGrayLevelSelect;
        private bool isColorTemperatureSelect;
        private bool isColorTemperatureOverwriteSelect;
        /// <summary>
        /// 称量值
        /// </summary>
        private ObservableCollection<KeyAndValue> colourGamut_ItemSource;

        /// <summary>
        /// 称量值
        /// </summary>
        private KeyAndValue selectColourGamut;

        /// <summary>
        /// 是否开启了自动采集方案
        /// </summary>
        public bool IsAutoSelect
        {
            get { return isAutoSelect; }
            set
            {
                // The field is written before the cascade. Only setting true has side effects:
                // when not editing, the Auto preset ticks gamut, brightness, gray and colour
                // temperature and unticks overwrite. Setting false changes nothing else.
                isAutoSelect = value;
                if (value)
                {
                    if (!ConstValue.Instance.IsEditing)
                    {
                        IsColourGamutSelect = true;
                        IsBrightnessSelect = true;
                        IsGrayLevelSelect = true;
                        IsColorTemperatureSelect = true;
                        IsColorTemperatureOverwriteSelect = false;

                    }
                }

                RaisePropertyChanged("IsAutoSelect");

            }
        }
        /// <summary>
        ///是否开启手动采集方案
        /// </summary>
        public bool IsManualSelect
        {
            get { return isManualSelect; }
            set
            {
                // Setting true, when not editing, unticks all five collect items; the gamut item
                // goes last, and its setter then sets O_DefaultColorGamut to null.
                isManualSelect = value;
                if (value)
                {
                    if (!ConstValue.Instance.IsEditing)
                    {
                        IsBrightnessSelect = false;
                        IsGrayLevelSelect = false;
                        IsColorTemperatureSelect = false;
                        IsColorTemperatureOverwriteSelect = false;
                        IsColourGamutSelect = false;
                    }

                }
                RaisePropertyChanged("IsManualSelect");

            }
        }
        /// <summary>
        /// 手动色域采集
        /// </summary>
        /// <param name="colorGamutGrid"></param>
        private void ManualColorGamutReturn(ColorGamutGrid colorGamutGrid)

        {
            // Alternative manual-grid handler: when the boundary check reports true it sets the
            // matching R_, G_ or B_OriginalGamut point (×400) and stores the row's coordinates
            // with a fixed per-colour Lum, ignoring the row's Lum; when it reports false nothing
            // changes. White rows and unknown names change nothing, and O_DefaultColorGamut must
            // not be null for a red, green or blue row.
            bool has = false;
            LEDColorType color = LEDColorType.R;
            //可能需要修正数值
            BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out has, out color);
            if (!has)
            {
                return;
            }
            else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
            {
                R_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.RedPoint = new OneColorPoint { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = 809.06 };
            }
            else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
            {
                 G_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.GreenPoint = new OneColorPoint { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = 1796.57 };
            }
            else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
            {
                B_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.BluePoint = new OneColorPoint { X = colorGamutGrid.Cx, Y = colorGamutGrid.Cy, Lum = 291.38 };
            }
        }

        /// <summary>
        ///是否开启高级采集方案
        /// </summary>
        public bool IsAdvanceSelect
        {
            get { return isAdvanceSelect; }
            set
            {
                // Setting true, when not editing, leaves only gray ticked; the other four items
                // are cleared.
                isAdvanceSelect = value;
                if (value)
                {
                    if (!ConstValue.Instance.IsEditing)
                    {
                        IsBrightnessSelect = false;
                        IsGrayLevelSelect = true;
                        IsColorTemperatureSelect = false;
                        IsColorTemperatureOverwriteSelect = false;
                        IsColourGamutSelect = false;
                    }

                }
                RaisePropertyChanged("IsAdvanceSelect");
            }
        }
        /// <summary>
        /// 色域采集复选框
        /// </summary>
        public bool IsColourGamutSelect
        {
            get { return isColourGamutSelect; }
            set
            {
                // Ticking it in manual mode creates the default working gamut if missing and,
                // once, the four-row manual grid wired to ManualLEDColorGamutReturn; an existing
                // grid is reused unchanged. Any other case, unticking or ticking outside manual
                // mode, sets O_DefaultColorGamut to null but keeps the grid.
                isColourGamutSelect = value;
                if (value && IsManualSelect)
                {
                    if (O_DefaultColorGamut == null)
                    {
                        O_DefaultColorGamut = new ColorGamut();
                        O_DefaultColorGamut.RedPoint = new OneColorPoint { X = 0.69, Y = 0.3, Lum = 809.06 };
                        O_DefaultColorGamut.GreenPoint = new OneColorPoint { X = 0.17, Y = 0.73, Lum = 1796.57 };
                        O_DefaultColorGamut.BluePoint = new OneColorPoint { X = 0.13, Y = 0.08, Lum = 291.38 };
                        O_DefaultColorGamut.WhitePoint = new OneColorPoint { X = 0.69, Y = 0.3, Lum = 809.06 };
                    }
                    if (ColorGamutGridSource_Manual == null)
                    {
                        ColorGamutGridSource_Manual = new List<ColorGamutGrid>();
                        ColorGamutGridSource_Manual.Add(new ColorGamutGrid()
                        {
                            ColorName = LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"),
                            Lum = O_DefaultColorGamut.RedPoint.Lum,
                            Cx = O_DefaultColorGamut.RedPoint.X,
                            Cy = O_DefaultColorGamut.RedPoint.Y,
                            RetrunResult = ManualLEDColorGamutReturn
                        });
                        ColorGamutGridSource_Manual.Add(new ColorGamutGrid()
                        {
                            ColorName = LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"),
                            Lum = O_DefaultColorGamut.GreenPoint.Lum,
                            Cx = O_DefaultColorGamut.GreenPoint.X,
                            Cy = O_DefaultColorGamut.GreenPoint.Y,
                            RetrunResult = ManualLEDColorGamutReturn
                        });
                        ColorGamutGridSource_Manual.Add(new ColorGamutGrid()
                        {
                            ColorName = LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"),
                            Lum = O_DefaultColorGamut.BluePoint.Lum,
                            Cx = O_DefaultColorGamut.BluePoint.X,
                            Cy = O_DefaultColorGamut.BluePoint.Y,
                            RetrunResult = ManualLEDColorGamutReturn
                        });
                        ColorGamutGridSource_Manual.Add(new ColorGamutGrid()
                        {
                            ColorName = LangStrResource.ModeBase.GetLangStrEx("白", "img_White"),
                            Lum = O_DefaultColorGamut.WhitePoint.Lum,
                            Cx = O_DefaultColorGamut.WhitePoint.X,
                            Cy = O_DefaultColorGamut.WhitePoint.Y,
                            RetrunResult = ManualLEDColorGamutReturn
                        });
                    }

                }
                else
                {
                    O_DefaultColorGamut = null;
                }
                RaisePropertyChanged("IsColourGamutSelect");
            }
        }
        /// <summary>
        /// 亮度
        /// </summary>
        public bool IsBrightnessSelect
        {
            get { return isBrightnessSelect; }
            set
            {
                isBrightnessSelect = value;
                // BrightnessBur mirrors this flag exactly.
                if (value)
                {
                    BrightnessBur = true;
                }
                else
                {
                    BrightnessBur = false;
                }
                RaisePropertyChanged("IsBrightnessSelect");
            }
        }
        /// <summary>
        /// 灰度
        /// </summary>
        public bool IsGrayLevelSelect
        {
            get { return isGrayLevelSelect; }
            set
            {
                isGrayLevelSelect = value;
                // Unticking gray also unticks colour temperature, which in turn unticks overwrite.
                if (!value)
                {
                    IsColorTemperatureSelect = false;
                }
                RaisePropertyChanged("IsGrayLevelSelect");
            }
        }
        /// <summary>
        /// 色温
        /// </summary>
        public bool IsColorTemperatureSelect
        {
            get { return isColorTemperatureSelect; }
            set
            {
                isColorTemperatureSelect = value;
                // Ticking colour temperature ticks gray; unticking it unticks overwrite.
                if (value)
                {
                    IsGrayLevelSelect = value;
                }
                else
                {
                    IsColorTemperatureOverwriteSelect = false;
                }
                RaisePropertyChanged("IsColorTemperatureSelect");
            }
        }
        /// <summary>
        /// 色温覆盖
        /// </summary>
        public bool IsColorTemperatureOverwriteSelect
        {
            get { return isColorTemperatureOverwriteSelect; }
            set
            {
                // Ticking overwrite first ticks colour temperature and so gray; unticking it
                // touches nothing else.
                if (value)
                {
                    IsColorTemperatureSelect = value;
                    isColorTemperatureOverwriteSelect = value;
                }
                isColorTemperatureOverwriteSelect = value;
                RaisePropertyChanged("IsColorTemperatureOverwriteSelect");
            }
        }
        /// <summary>
        /// 色温X坐标
        /// </summary>
        public double X
        {
            get { return x; }
            set
            {
                x = value;
                RaisePropertyChanged("X");
            }
        }
        /// <summary>
        /// 色温Y坐标
        /// </summary>
        public double Y
        {
            get { return y; }
            set
            {
                y = value;
                RaisePropertyChanged("Y");
            }
        }

        /// <summary>
        /// 称量值
        /// </summary>
        public KeyAndValue SelectColourGamut
        {
            get { return selectColourGamut; }
            set
            {
                // A null selection is only stored, with no other effect. For any other entry the
                // setter sets the target-gamut and colour-temperature controls, runs the hardware
                // path unless suppressed, updates the coverage texts and replots the target
                // triangle and white point. The field is written last, so during these steps the
                // getter still returns the previous selection.
                if (value != null)
                {
                    // Key 0, the measured gamut, turns the target controls and colour temperature
                    // off and resets the value to 6500; any other key enables them.
                    if (value.Key == 0)
                    {
                        TargetGamutIsOpen = false;
                        TargetGamutIsEnable = false;
                        ColorTemptureValue = 6500;
                    }
                    else
                    {
                        TargetGamutIsOpen = true;
                        TargetGamutIsEnable = true;
                    }
                    if (value.Key == 0)
                        ColorTemptureEnable = false;
                    else
                        ColorTemptureEnable = true;

                    // The flag set by ReturnResurt skips the hardware path once and is cleared;
                    // the display updates further down still run.
                    if (_isReturnResult)
                    {
                        _isReturnResult = false;
                        //不写return 可能导致值回调后又不对
                    }
                    else
                    {
                        if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)
                        {
                            // The hardware work runs on a pool thread while the caller blocks in
                            // WaitAll until it finishes, and only when at least one piece of
                            // equipment is selected. A return inside the lambda ends only that
                            // work, never the rest of the setter.
                            Task.WaitAll(Task.Run(() =>
                            {
                                if (value.Value != null && LedColorGamutInfo != null)
                                {
                                    // Mutates the shared LedColorGamutInfo: the chosen gamut
                                    // becomes its target. Key 0 has a null Value, so the previous
                                    // target is kept.
                                    LedColorGamutInfo.TargetColorGamnut = (ColorGamut)value.Value;
                                }
                                if (LedColorGamutInfo != null && LedColorGamutInfo.LEDColorGamnut != null)
                                {


                                    if (!ConstValue.Instance.IsEditing)
                                    {

                                        //根据色域大小和目标色域会随色温变化的值
                                        var matrixCoef = ColorManagerCoefConvert.GetICCMatrixCoef(LedColorGamutInfo);
                                        // Without a matrix nothing is sent and the colour
                                        // temperature below is not updated.
                                        if (matrixCoef == null || matrixCoef.Item1 == null)
                                            return;
                                        if (value.Key == 0)
                                        {
                                            // Key 0 uploads the adjustment disabled with nine zero
                                            // coefficients; other keys upload it enabled with the
                                            // computed matrix. A non-zero status is logged and
                                            // ends the work before IsOpen or the index is sent.
                                            if ((int)ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(false, new short[9]) != 0)
                                            {
                                                LogHelper.WriteLog(new MsgInfo()
                                                {
                                                    Content = "UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                                    FileNamePath = PathEnum.ImageEngine,
                                                    ErrLevel = ErrLevel.Error
                                                });

                                                return;
                                            }
                                            if (LedColorGamutInfo != null)
                                                LedColorGamutInfo.IsOpen = false;



                                        }
                                        else
                                        {

                                            if ((int)ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true, matrixCoef.Item1) != 0)
                                            {
                                                LogHelper.WriteLog(new MsgInfo()
                                                {
                                                    Content = "UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                                    FileNamePath = PathEnum.ImageEngine,
                                                    ErrLevel = ErrLevel.Error
                                                });
                                                return;
                                            }
                                            if (LedColorGamutInfo != null)
                                                LedColorGamutInfo.IsOpen = true;
                                        }
                                        // The key is sent as the gamut index only after a
                                        // successful upload.
                                        ImageQualityCommon.Instance.ImageQualityCommand.SendColorGamutIndex(value.Key);


                                    }
                                    // For a target gamut the colour temperature comes from its
                                    // white point, truncated to int, when the lookup's first item
                                    // is non-negative; otherwise ColorTemptureValue keeps its
                                    // value. This part runs while editing too.
                                    if (value != null && value.Key > 0)
                                    {
                                        var temperature = ColorManagerCoefConvert.GetTemperatureFromXY(LedColorGamutInfo.TargetColorGamnut.WhitePoint.X, LedColorGamutInfo.TargetColorGamnut.WhitePoint.Y);
                                        if (temperature != null && temperature.Item1 >= 0)
                                        {
                                            ColorTemptureValue = (int)temperature.Item2;

                                        }
                                    }
                                    else
                                    {
                                        ColorTemptureValue = 6500;
                                    }

                                }
                            }));

                        }

                    }


                    // Coverage is computed only with measured data and a target key. Item1 feeds
                    // the utilization text and Item2 the coverage text, so 0.8731 becomes "87.31
                    // %".
                    if (LedColorGamutInfo != null && value.Key > 0)
                    {
                        var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                        {
                            LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                            TargetColorGamnut = (ColorGamut)value.Value
                        });
                        if (coverage != null)
                        {

                            ColorUtilizationRate = (coverage.Item1 * 100).ToString("N2") + " %";
                            ColorCoverage = (coverage.Item2 * 100).ToString("N2") + " %";
                            var targetColor = ((ColorGamut)value.Value).WhitePoint;
                            if (targetColor != null)
                            {
                                // The white luminance shown is the measured gamut's white, not the
                                // target's; the target white point is only tested for null.
                                WhiteLum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum;
                                WhiteLumStr = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum.ToString("f2") + " nit";
                            }
                        }
                    }
                    // A Value still in serialized form is parsed into a ColorGamut here, before
                    // the cast below; key 0 keeps its null Value and skips the plot.
                    if (value.Value != null)
                    {
                        if (value.Value.GetType() != typeof(ColorGamut))
                            value.Value = JsonHelper.FromJson<ColorGamut> (value.Value.ToString());
                    }
                    var colorGamut = (ColorGamut)value.Value;

                    if (colorGamut != null)
                    {
                        // Chart positions are chromaticity times 400: the Rec.709 red at (0.64,
                        // 0.33) plots at (256, 132).
                        R_TargetGamut = new Point(colorGamut.RedPoint.X * 400, colorGamut.RedPoint.Y * 400);
                        G_TargetGamut = new Point(colorGamut.GreenPoint.X * 400, colorGamut.GreenPoint.Y * 400);
                        B_TargetGamut = new Point(colorGamut.BluePoint.X * 400, colorGamut.BluePoint.Y * 400);
                        WhiteDotCoordinatePoint = new Point(colorGamut.WhitePoint.X * 400, colorGamut.WhitePoint.Y * 400);
                        // The text shows X and Y on two lines with four decimals, such as 0.3127
                        // and 0.3290.
                        WhiteDotCoordinate = "X：" + colorGamut.WhitePoint.X.ToString("N4") + "\r\n" + "Y：" + colorGamut.WhitePoint.Y.ToString("N4");
                        // Setting false and then true raises two notifications, so the view
                        // re-shows the white point even when it was already shown.
                        IsShowWhitePoint = false;
                        IsShowWhitePoint = true;

                    }

                    // Keys above 9 are custom gamuts and the only ones made editable.
                    if (value.Key > 9)
                    {
                        IsEnbleEdit = true;
                    }
                    else
                    {
                        IsEnbleEdit = false;
                    }

                }
                selectColourGamut = value;
                RaisePropertyChanged("SelectColourGamut");
            }
        }

        /// <summary>
        /// 色温采集完成后数据返回
        /// </summary>
        /// <param name="collectable"></param>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public void ReturnResurt(ICollectable collectable, object result, string msg)
        {
            try
            {
                // Applies one finished collection. Luminance results set peak, then before, then
                // after brightness, so the after value is capped by the new before value and, in
                // manual mode, overrides the peak just set. Colour results replace the measured
                // gamut and rebuild the gamut list and labels. Any exception is logged with
                // message and stack trace and then rethrown.
                if (collectable.CollectTypeEnum == CollectTypeEnum.Luminace)
                {
                    PeakBrightness = ((LEDBrightInfo)result).PeakBrightness;
                    BrightnessBefore = ((LEDBrightInfo)result).BeforeCorrectBrightness;
                    BrightnessAfter = ((LEDBrightInfo)result).AfterCorrectBrightness;
                }
                if (collectable.CollectTypeEnum == CollectTypeEnum.Color)
                {
                    //手动拿到的值类型直接是结果类型 如果是其它 类型的是返回的采集文件类型
                    if (msg == "采集" || msg == "手动")
                    {
                        // With the two direct message values a result of another type yields null
                        // through as; other messages use a hard cast to ImageEngineCollectInfo,
                        // which throws on a wrong type.
                        LedColorGamutInfo = result as LEDColorGamutInfo;

                    }
                    else
                    {
                        LedColorGamutInfo = ((ImageEngineCollectInfo)result).ColorGamutInfo;
                    }
                    // The grid is emptied before the check below; when the measured info or its
                    // target lacks a primary, the grid stays empty and the list is not touched.
                    ColorGamutGridSource = new List<ColorGamutGrid>();
                    if (lEDColorGamutInfo != null && lEDColorGamutInfo.TargetColorGamnut != null && LedColorGamutInfo.TargetColorGamnut.RedPoint != null
                        && LedColorGamutInfo.TargetColorGamnut.GreenPoint != null && LedColorGamutInfo.TargetColorGamnut.BluePoint != null)
                    {
                        InitLEDColorGamut();
                        if (ColourGamut_ItemSource == null || !(ColourGamut_ItemSource.Count > 0))
                        {
                            ColourGamut_ItemSource = InitGolorGamutItemSource();
                        }
                        if (msg != "采集" && msg != "手动")
                        {
                            // File results whose config has no saved list get the built-in list,
                            // which is also written back into the record's config.
                            if (((ImageEngineCollectInfo)result).ImageQualityConfig != null && ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource == null)
                            {
                                ColourGamut_ItemSource = InitGolorGamutItemSource();
                                ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource = ColourGamut_ItemSource;
                                
                            }
                            if (((ImageEngineCollectInfo)result).ImageQualityConfig != null && ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource != null)
                            {
                                // A saved list with more than one entry replaces the current one
                                // and entry 0 is selected at once, without the one-shot flag, so
                                // the hardware path can run here; a saved list with a single entry
                                // is replaced by the built-ins.
                                if (((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource.Count > 1)
                                {
                                    //第一次采集以后肯定上位机生成过配置表  所以一定有原始色域 
                                    ColourGamut_ItemSource = ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource;
                                    SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);

                                }
                                else
                                {
                                    ColourGamut_ItemSource = InitGolorGamutItemSource();
                                }

                            }
                        }
                        // Entries above key 0 get coverage labels against the new measured gamut;
                        // entry 0 keeps its name.
                        foreach (var item in ColourGamut_ItemSource)
                        {
                            if (item.Key > 0)
                            {
                                // Values restored from JSON come back untyped and are converted to
                                // ColorGamut before the casts below.
                                if (item.Value != null && item.Value.GetType() != typeof(ColorGamut))
                                    item.Value = JsonHelper.FromJson<ColorGamut>(item.Value.ToString());
                                Console.WriteLine($"item.key {item.Key} item.Value {item.Value} lEDColorGamutInfo.LEDColorGamnut {lEDColorGamutInfo.LEDColorGamnut}");
                                var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                                {
                                    LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                                    TargetColorGamnut = (ColorGamut)item.Value
                                });
                                if (coverage != null)
                                {
                                    item.DispalyName = ((ColorGamut)item.Value).Name + "(" + (coverage.Item2 * 100).ToString("N2") + "%)";

                                }
                            }
                        }
                        // Entry 0 is selected again with the one-shot flag set, so this selection
                        // refreshes the display without another upload.
                        if (ColourGamut_ItemSource.Count > 0)
                        {
                            _isReturnResult = true;
                            SelectColourGamut = ColourGamut_ItemSource[0];
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = ex.Message,
                    Content = ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                // Rethrows after logging, so callers still see the failure.
                throw ex;
            }
        }
        /// <summary>
        /// 称量值
        /// </summary>
        public LEDColorGamutInfo LedColorGamutInfo
        {
            get => lEDColorGamutInfo;
            set
            {
                // The field is written before the replot. A gamut with all three primaries replots
                // the measured triangle (×400); null or incomplete data leaves the old points on
                // the chart, which is why ClearParams zeroes them itself.
                lEDColorGamutInfo = value;
                if (value != null)
                {
                    var colorGamut = value.LEDColorGamnut;
                    if (colorGamut != null && colorGamut.RedPoint != null && colorGamut.GreenPoint != null && colorGamut.BluePoint != null)
                    {
                        R_OriginalGamut = new Point(colorGamut.RedPoint.X * 400, colorGamut.RedPoint.Y * 400);
                        G_OriginalGamut = new Point(colorGamut.GreenPoint.X * 400, colorGamut.GreenPoint.Y * 400);
                        B_OriginalGamut = new Point(colorGamut.BluePoint.X * 400, colorGamut.BluePoint.Y * 400);
                        if (R_OriginalGamut.X != 0 && R_OriginalGamut.Y != 0)
                        {
                            OriginalGamutIsSHow = true;
                        }
                    }

                }
                RaisePropertyChanged("LedColorGamutInfo");
            }
        }
        /// <summary>
        /// 称量值
        /// </summary>
        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource
        {
            get { return colourGamut_ItemSource; }
            set
            {
                // Replacing the list only notifies; it does not change SelectColourGamut, so
                // callers select an entry afterwards.
                colourGamut_ItemSource = value;
                RaisePropertyChanged("ColourGamut_ItemSource");

            }
        }

        /// <summary>
        /// 色域grid控件
        /// </summary>
        private List<ColorGamutGrid> colorGamutGridSource;

        /// <summary>
        /// 色域grid控件
        /// </summary>
        public List<ColorGamutGrid> ColorGamutGridSource
        {
            get { return colorGamutGridSource; }
            set
            {
                // Notifies only on assignment; rows added to the existing list do not notify,
                // which is why InitLEDColorGamut assigns the list to itself.
                colorGamutGridSource = value;
                RaisePropertyChanged("ColorGamutGridSource");
            }
        }
        /// <summary>
        /// 手动色域grid控件
        /// </summary>
        private List<ColorGamutGrid> colorGamutGridSource_Manual;

        /// <summary>
        /// 手动色域grid控件
        /// </summary>
        public List<ColorGamutGrid> ColorGamutGridSource_Manual
        {
            get { return colorGamutGridSource_Manual; }
            set
            {
                colorGamutGridSource_Manual = value;
                RaisePropertyChanged("ColorGamutGridSource_Manual");
            }
        }
        /// <summary>
        /// 色域覆盖
        /// </summary>
        private string colorCoverage;
        /// <summary>
        /// Coverage of the target by the measured gamut as text such as "87.31 %"; empty after
        /// InitParams.
        /// </summary>
        public string ColorCoverage
        {
            get { return colorCoverage; }
            set
            {
                colorCoverage = value;
                RaisePropertyChanged("ColorCoverage");
            }
        }

        /// <summary>
        /// 色域利用率
        /// </summary>
        private string colorUtilizationRate;

        /// <summary>
        /// 色域利用率
        /// </summary>
        public string ColorUtilizationRate
        {
            get { return colorUtilizationRate; }
            set
            {
                colorUtilizationRate = value;
                RaisePropertyChanged("ColorUtilizationRate");
            }
        }

        /// <summary>
        /// 白点坐标
        /// </summary>
        private string whiteDotCoordinate;

        /// <summary>
        /// 白点坐标
        /// </summary>
        public string WhiteDotCoordinate
        {
            get { return whiteDotCoordinate; }
            set
            {
                whiteDotCoordinate = value;
                RaisePropertyChanged("WhiteDotCoordinate");
            }
        }
        /// <summary>
        /// 白点坐标
        /// </summary>
        private Point whiteDotCoordinatePoint;

        /// <summary>
        /// 白点坐标
        /// </summary>
        public Point WhiteDotCoordinatePoint
        {
            get { return whiteDotCoordinatePoint; }
            set
            {
                whiteDotCoordinatePoint = value;
                RaisePropertyChanged("WhiteDotCoordinatePoint");
            }
        }

        /// <summary>
        /// 标准白点高度（Sh）
        /// </summary>
        private double whiteLum;

        /// <summary>
        /// 标准白点高度（Sh）
        /// </summary>
        public double WhiteLum
        {
            get { return whiteLum; }
            set
            {
                whiteLum = value;
                RaisePropertyChanged("WhiteLum");
            }
        }
        private string whiteLumStr;

        /// <summary>
        /// Measured white luminance with two decimals and " nit"; "0 nit" after InitParams.
        /// </summary>
        public string WhiteLumStr
        {
            get { return whiteLumStr; }
            set
            {
                whiteLumStr = value; 
                RaisePropertyChanged("WhiteLumStr");
            }
        }
        /// <summary>
        /// 色采集时间
        /// </summary>
        private string colorGamutaddDate;
        /// <summary>
        /// 色采集时间
        /// </summary>
        public string ColorGamutAddDate
        {
            get { return colorGamutaddDate; }
            set
            {
                colorGamutaddDate = value;
                RaisePropertyChanged("ColorGamutAddDate");
            }
        }
        /// <summary>
        /// 赛伽玛采集时间
        /// </summary>
        private string grayAddDate;
        /// <summary>
        /// 赛伽玛采集时间
        /// </summary>
        public string GrayAddDate
        {
            get { return grayAddDate; }
            set
            {
                grayAddDate = value;
                RaisePropertyChanged("GrayAddDate");
            }
        }
        /// <summary>
        /// 是否标定色温
        /// </summary>
        public string IsColorTempreture
        {
            get
            {
                // The text is derived from IsColorTempreture2 alone: null or false gives the
                // not-calibrated string and true the calibrated one, both in the current language.
                if (!IsColorTempreture2.HasValue)
                    return LangStrResource.ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
                if (IsColorTempreture2.Value == false)
                {
                    return LangStrResource.ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
                }
                else
                    return LangStrResource.ModeBase.GetLangStrEx("已标定", "img_standardization");
            }
            // The getter does not read this field; the displayed text changes only through
            // IsColorTempreture2.
            set { isColorTempreture = value; }

        }
        /// <summary>
        /// 是否标定色温
        /// </summary>
        public bool? IsColorTempreture2
        {
            get { return isColorTempreture2; }
            set
            {
                // Notifies IsColorTempreture, the text bound in the view, rather than this
                // property's own name.
                isColorTempreture2 = value;
                RaisePropertyChanged("IsColorTempreture");
            }
        }
        /// <summary>
        /// 亮度采集时间
        /// </summary>
        private string isBrightTime;

        /// <summary>
        /// 亮度采集时间
        /// </summary>
        public string IsBrightTime
        {
            get { return isBrightTime; }
            set
            {
                isBrightTime = value;
                RaisePropertyChanged("IsBrightTime");
            }
        }

        /// <summary>
        /// 白点坐标是否展示
        /// </summary>
        public bool IsShowWhitePoint
        {
            get { return isShowWhitePoint; }
            set
            {
                isShowWhitePoint = value;
                RaisePropertyChanged("IsShowWhitePoint");
            }
        }
        /// <summary>
        /// 目标色域R点
        /// </summary>
        private Point r_TargetGamut;
        /// <summary>
        /// 目标色域R点
        /// </summary>
        public Point R_TargetGamut
        {
            get
            {
                return r_TargetGamut;
            }
            set
            {
                // Plotted at chromaticity times 400; set by SelectColourGamut for any selection
                // with a Value.
                r_TargetGamut = value;
                RaisePropertyChanged("R_TargetGamut");
            }
        }
        /// <summary>
        /// 目标色域G点
        /// </summary>
        private Point g_TargetGamut;
        /// <summary>
        /// 目标色域G点
        /// </summary>
        public Point G_TargetGamut
        {
            get
            {
                return g_TargetGamut;
            }
            set
            {
                g_TargetGamut = value;
                RaisePropertyChanged("G_TargetGamut");
            }
        }
        /// <summary>
        /// 目标色域B点
        /// </summary>
        private Point b_TargetGamut;
        /// <summary>
        /// 目标色域B点
        /// </summary>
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
        /// 原始色域R点
        /// </summary>
        private Point r_OriginalGamut;
        /// <summary>
        /// 原始色域R点
        /// </summary>
        public Point R_OriginalGamut
        {
            get
            {
                return r_OriginalGamut;
            }
            set
            {
                // Set by LedColorGamutInfo, InitLEDColorGamut and ManualColorGamutReturn, and
                // zeroed by ClearParams.
                r_OriginalGamut = value;
                RaisePropertyChanged("R_OriginalGamut");
            }
        }
        /// <summary>
        /// 原始色域G点
        /// </summary>
        private Point g_OriginalGamut;
        /// <summary>
        /// 原始色域G点
        /// </summary>
        public Point G_OriginalGamut
        {
            get
            {
                return g_OriginalGamut;
            }
            set
            {
                g_OriginalGamut = value;
                RaisePropertyChanged("G_OriginalGamut");
            }
        }
        /// <summary>
        /// 原始色域B点
        /// </summary>
        private Point b_OriginalGamut;
        /// <summary>
        /// 原始色域B点
        /// </summary>
        public Point B_OriginalGamut
        {
            get { return b_OriginalGamut; }
            set
            {
                b_OriginalGamut = value;
                RaisePropertyChanged("B_OriginalGamut");
            }
        }

        /// <summary>
        /// 是否开启Magic灰阶
        /// </summary>
        public bool IsOpenMagicGray
        {
            get { return isOpenMagicGray; }
            set
            {
                // Besides storing the flag, it can only switch the shared XBit and
                // gray-coefficient flags on: a true value sets each one that is off, and nothing
                // here turns them off. It sends nothing to hardware.
                isOpenMagicGray = value;
                if (!ON_OFF_State.Instance.IsXbitEN)
                    ON_OFF_State.Instance.IsXbitEN = value;
                if (!ON_OFF_State.Instance.IsGrayCoefficientEN)
                    ON_OFF_State.Instance.IsGrayCoefficientEN = value;
                RaisePropertyChanged("IsOpenMagicGray");
            }
        }
        /// <summary>
        /// 是否开启Magic灰阶 22Bit
        /// </summary>
        public bool IsOpen22bit
        {
            get { return isOpen22bit; }
            set
            {
                // Can only switch the shared XBit flag on, never off.
                isOpen22bit = value;
                if (!ON_OFF_State.Instance.IsXbitEN)
                    ON_OFF_State.Instance.IsXbitEN = value;
                RaisePropertyChanged("IsOpen22bit");
            }
        }
        /// <summary>
        /// 是否开启Magic灰阶 赛加玛
        /// </summary>
        public bool IsOpenGrayscale
        {
            get { return isOpenGrayscale; }
            set
            {
                isOpenGrayscale = value;
                // Can only switch the shared gray-coefficient flag on, never off.
                if (!ON_OFF_State.Instance.IsGrayCoefficientEN)
                    ON_OFF_State.Instance.IsGrayCoefficientEN = value;
                RaisePropertyChanged("IsOpenGrayscale");

            }
        }
        public int Max_Brightness
        {
            get { return max_Brightness; }
            set
            {
                try
                {
                    // The value is capped at the peak rounded to the nearest int: with
                    // PeakBrightness 1500, a request of 2000 stores 1500 while 1200 is kept.
                    if (value < Convert.ToInt32(peakBrightness))
                    {
                        
                    }
                    else
                        value = Convert.ToInt32(peakBrightness);
                    max_Brightness = value;
                    RaisePropertyChanged("Max_Brightness");
                }
                catch (Exception)
                {
                    // If the rounding throws, for example on a peak too large for int or NaN, the
                    // old value stays and only a notification is raised.
                    RaisePropertyChanged("Max_Brightness");
                }
                
            }
        }

        public double PeakBrightness
        {
            get { return peakBrightness; }
            set
            {
                // The maximum follows as half the peak, truncated, before the peak notification:
                // 1500 gives 750 and 1201 gives 600.
                peakBrightness = value;
                Max_Brightness = (int)(value / 2);
                RaisePropertyChanged("PeakBrightness");
            }
        }
        /// <summary>
        /// 是否开启动态增益
        /// </summary>
        public bool IsOpenDyEngine
        {
            get { return isOpenDyEngine; }
            set
            {
                isOpenDyEngine = value;
                // Every assignment sends the switch through SendDyEngine, even when the value is
                // unchanged.
                SendDyEngine(isOpenDyEngine);
                RaisePropertyChanged("IsOpenDyEngine");
            }
        }
        /// <summary>
        /// 动态增益强度
        /// </summary>
        public int StrengLevel
        {
            get { return strengLevel; }
            set
            {
                // Stored only; the level reaches hardware when SendDyEngine runs on the UServer
                // path or through SendGain.
                strengLevel = value;
                RaisePropertyChanged("StrengLevel");
            }
        }
        /// <summary>
        /// 色温值
        /// </summary>
        public int ColorTemptureValue
        {
            get { return colorTemptureValue; }
            set
            {
                // Display value; SendColorTempture receives its temperature as a parameter and
                // does not read this property.
                colorTemptureValue = value;
                RaisePropertyChanged("ColorTemptureValue");
            }
        }
        private bool colorTemptureEnable;
        /// <summary>
        /// 色温值是否可用
        /// </summary>
        public bool ColorTemptureEnable
        {
            get { return colorTemptureEnable; }
            set
            {
                colorTemptureEnable = value;
                // False for key 0 and true for any other key, set by SelectColourGamut.
                RaisePropertyChanged("ColorTemptureEnable");
            }
        }
        #endregion
        #region 弹出方法
        #region 向下位机发送数据
        /// <summary>
        /// 发送18bit+相关数据
        /// </summary>
        /// <param name="data"></param>
        private void SendMagicGray(bool data)
        {
            // Sends the 22-bit setting and then the gray-coefficient switch; each call shows and
            // closes its own wait splash and skips itself under the same guards.
            Send22bit(data);

            SendGrayscale(data);
        }
        /// <summary>
        /// 发送光枪模式 22bit+
        /// </summary>
        /// <param name="data"></param>
        public void Send22bit(bool data)
        {
            // Runs only with commands enabled, outside editing and while IsSelect is true; the
            // splash is closed in finally even when sending throws.
            if (SendCommand && !ConstValue.Instance.IsEditing && IsSelect)
            {
                try
                {
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始下发...", "Sending");
                    Splasher.Show(typeof(WaitWindow), false);
                    Send22BBitStatus(data);
                }
                finally
                {
                    Splasher.Close();
                }
            }
        }
        /// <summary>
        /// 发送光枪模式 GrayCoefficient
        /// </summary>
        /// <param name="data"></param>
        public void SendGrayscale(bool data)
        {
            if (SendCommand && !ConstValue.Instance.IsEditing && IsSelect)
            {
                try
                {
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始下发...", "Sending");
                    Splasher.Show(typeof(WaitWindow), false);
                    // The switch value is 3 when on and 0 when off.
                    ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN((byte)(data == true ? 3 : 0));
                }
                finally
                {
                    Splasher.Close();
                }
            }
        }
        /// <summary>
        /// 发送光枪模式 22bit+
        /// </summary>
        /// <param name="isXbitEnable"></param>
        private void Send22BBitStatus(bool isXbitEnable)
        {
            // Does nothing without selected equipment or while editing. It reads the capability
            // block from the first selected device, keeps it in _backUpData, and then either loads
            // an 18-bit gamma table and sets depth 18 when enabling, or restores the depth read
            // from the block when disabling, sending the XBit switch last.
            if (!(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null
                && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)
                                    || ConstValue.Instance.IsEditing)
            {
                return;
            }
            //备份读取控制器当前的伽玛表格数据
            var scanBoardCapabilityData = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
            // A block shorter than 474 bytes lacks bytes 93, 94 and 473, read below, and counts as a
            // failed read.
            if(scanBoardCapabilityData==null|| !scanBoardCapabilityData.Item1 || (scanBoardCapabilityData.Item2?.Length ?? 0) < 474)
            {
                return;
            }
            _backUpData = scanBoardCapabilityData.Item2;
            if (isXbitEnable)
            {
                //设置伽马数据
                int gammaLength = 107;
                float gammaValue = 2.8f;
                // Blocks of at least 512 bytes supply the gamma length and value; shorter ones
                // keep 107 and 2.8.
                if (_backUpData != null && _backUpData.Length >= (8 * 64))
                {
                    if (_backUpData[12] < 0xff)
                    {
                        // A byte 12 below 0xFF is the length itself; 0xFF adds a 16-bit extension
                        // from bytes 503 (low) and 504 (high). Example: byte 12 = 0xFF, byte 503 =
                        // 0x10 and byte 504 = 0x01 give 255 + 0x0110 = 527.
                        gammaLength = _backUpData[12];
                    }
                    else
                    {
                        gammaLength = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                    }
                    // For example a stored 22 yields a gamma value of 2.2.
                    gammaValue = (float)_backUpData[0] / 10;// 单片机设置的gamma精度0.1 管理系统精度0.01
                }

                // Bit 7 of byte 473 set passes false as the first argument and clear passes true;
                // its low 7 bits and the little-endian 16-bit value of bytes 93 (low) and 94
                // (high) are passed along with the gamma value and length.
                uint[] gammaTable18Bit = ImageQualityEngine.Collection.Helper.Instance.Get22BitGammaTable((((_backUpData[473] & 0x80) == 0x80) ? false : true),
                   (uint)(_backUpData[94] << 8) | _backUpData[93], _backUpData[473] & 0x7F, gammaValue, gammaLength);
                if (gammaTable18Bit != null && gammaTable18Bit.Length > 0)
                {
                    // Each 32-bit entry is split into its low and high 16 bits, each stored low
                    // byte first: 0x00031234 gives 0x34, 0x12 in the first buffer and 0x03, 0x00
                    // in the second.
                    byte[] buffer17To16 = new byte[gammaTable18Bit.Length * 2];
                    byte[] buffer18HTo16H = new byte[gammaTable18Bit.Length * 2];
                    for (int i = 0; i < gammaTable18Bit.Length; i++)
                    {
                        buffer17To16[i * 2] = (byte)gammaTable18Bit[i];
                        buffer17To16[i * 2 + 1] = (byte)(gammaTable18Bit[i] >> 8);
                        buffer18HTo16H[i * 2] = (byte)(gammaTable18Bit[i] >> 16);
                        buffer18HTo16H[i * 2 + 1] = (byte)(gammaTable18Bit[i] >> 24);
                    }
                    //设置为18灰阶, 并设置对应的中间值
                    ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth((byte)18);
                    // Depth is set to 18 before the table is sent; the low-half buffer fills the
                    // first three tuple slots and the high-half buffer the last three. A null or
                    // empty table is only logged, and the XBit switch is still sent.
                    ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(buffer17To16,
                        buffer17To16, buffer17To16, buffer18HTo16H, buffer18HTo16H, buffer18HTo16H));
                }
                else
                {
                    LogHelper.WriteLog(new MsgInfo()
                    {
                        Content = "Send22BBitStatus >> 开启22Bit+的时候，获取的18Bit的Gamma表为null",
                        FileNamePath = PathEnum.ImageEngine,
                        ErrLevel = ErrLevel.Error
                    });
                }
            }
            else
            {
                // Disabling restores the depth from the low 7 bits of byte 473, so 0x90 gives 16.
                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth((byte)(_backUpData[473] & 0x7F));
            }
            // The XBit switch is sent last, after the depth and table. If the capability read
            // fails or its block is too short, the method returns first and nothing is sent.
            ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(isXbitEnable);
        }
        /// <summary>
        /// 发送光枪模式 动态增益
        /// </summary>
        /// <param name="data"></param>
        private void SendDyEngine(bool data)
        {
            // Guarded by SendCommand and editing only, not by IsSelect or selected equipment.
            // UServer equipment gets the switch and StrengLevel in one call; otherwise the ABL
            // coefficient is set when enabling, and the ABL, Itmo and Ede switches are toggled
            // together.
            if (SendCommand && !ConstValue.Instance.IsEditing)
            {
                if (NormalSingleton<SelectedEquipmentManager>.Instance.IsUServer)
                {
                    NormalSingleton<UServerService>.Instance.DynamicBoosterUserver(data, StrengLevel);
                }
                else
                {
                    if (data)
                    {
                        // The ABL coefficient is the max-to-peak ratio scaled to 255 and
                        // truncated: 750 / 1500 × 255 = 127.5 gives 127.
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLCoef((int)(Max_Brightness / PeakBrightness * 255), 255);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLSwitch(true);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetItmoSwitch(true);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetEdeSwitch(true);
                    }
                    else
                    {
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLSwitch(false);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetItmoSwitch(false);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetEdeSwitch(false);
                    }
                }


            }
        }
        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="data"></param>
        public void SendGain(int data)
        {
            // On UServer equipment the gain is sent with the switch argument true; otherwise only
            // the gain value is set.
            if (SendCommand && !ConstValue.Instance.IsEditing)
            {
                if (NormalSingleton<SelectedEquipmentManager>.Instance.IsUServer)
                {
                    NormalSingleton<UServerService>.Instance.DynamicBoosterUserver(true, data);
                }
                else
                {
                    ImageQualityCommon.Instance.ImageQualityCommand.SetEdeGain(data);

                }
            }
        }
        /// <summary>
        /// 设置色温
        /// </summary>
        /// <param name="colorTemptureValue"></param>
        public void SendColorTempture(int colorTemptureValue)
        {
            // Does nothing without selected equipment or while editing. With a target gamut (key
            // above 0) it recomputes the colour matrix for the requested temperature; otherwise it
            // derives RGB brightness for that temperature from _defaultColorGamut.
            if (!(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null
                && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0) 
                || ConstValue.Instance.IsEditing)
            {
                return;
            }
            if (LedColorGamutInfo != null && LedColorGamutInfo.TargetColorGamnut != null && SelectColourGamut != null&& SelectColourGamut.Key>0)
            {
                // Works on a deep copy so the shared LedColorGamutInfo keeps its white point; only
                // the copy's target white moves to the temperature's (x, y), and only when the
                // lookup's first item is non-negative.
                var newLedGamutInfo = LedColorGamutInfo.DeepCopy();
                var result = ColorManagerCoefConvert.GetXYFromTemperature(colorTemptureValue);
                if (result != null && result.Item1 >= 0)
                {
                    newLedGamutInfo.TargetColorGamnut.WhitePoint.X = result.Item2;
                    newLedGamutInfo.TargetColorGamnut.WhitePoint.Y = result.Item3;

                }
                var matrixCoef = ColorManagerCoefConvert.GetICCMatrixCoef(newLedGamutInfo);
                if (matrixCoef != null && matrixCoef.Item1 != null)
                {
                    // Sent enabled with the recomputed matrix; a null matrix sends nothing.
                    ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true, matrixCoef.Item1);
                }


            }
            else
            {
                // Used for key 0 or when no target gamut exists; the three luminance items are
                // cast to uint and sent only when the first item is non-negative.
                var result = ColorManagerCoefConvert.GetRGBLumFromColorTempture(colorTemptureValue, _defaultColorGamut);

                if (result != null && result.Item1 >= 0)
                {
                    ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(new Tuple<uint, uint, uint>((uint)result.Item2, (uint)result.Item3, (uint)result.Item4));

                }
            }
        }

        /// <summary>
        /// Backs Send18Bit; reset to false when the switch fails to send.
        /// </summary>
        private bool send18Bit = false;
        public bool Send18Bit
        {
            get { return send18Bit; }
            set
            {
                send18Bit = value;
                // The field changes on every set, but sending and the change notification happen
                // only with commands enabled, outside editing and with IsSelect true. A failed
                // status or an exception resets the field to false and is logged, and the splash
                // closes in finally. The switch value is 5 for on and 0 for off.
                if (SendCommand && !ConstValue.Instance.IsEditing && IsSelect)
                {
                    try
                    {
                        Splasher.Show(typeof(WaitWindow), false);
                        Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("正在下发...", "Sending");
                        if (!(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null
                             && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0) 
                             || ConstValue.Instance.IsEditing)
                        {
                            // This return still runs finally and closes the splash, but skips the
                            // notification below, leaving the field at the new value.
                            return;
                        }
                        if ((int)ImageQualityCommon.Instance.ImageQualityCommand.Set18bitSwitc(new byte[] { (byte)(value ? 5 : 0) }) != 0)
                        {
                            send18Bit = false;
                            LogHelper.WriteLog(new MsgInfo()
                            {
                                FileNamePath = PathEnum.ImageEngine,
                                Content = "18bit开关下发失败."
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        send18Bit = false;
                        LogHelper.WriteLog(new MsgInfo()
                        {
                            FileNamePath = PathEnum.ImageEngine,
                            Content = "18bit开关下发异常: " + ex.Message
                        });
                    }
                    finally
                    {
                        Splasher.Close();
                    }

                    RaisePropertyChanged("Send18Bit");
                }
            }
        }

       
        #endregion
        /// <summary>
        /// 清除参数
        /// </summary>
        /// <returns></returns>
        public bool ClearParams()
        {
            // Resets the gamut state: built-in list, key 0 selected, empty grid, zeroed measured
            // points, no measured gamut and history placeholders. Selecting key 0 runs before
            // LedColorGamutInfo is cleared, so any hardware upload uses the old measured data.
            // Always returns true.
            ColourGamut_ItemSource = InitGolorGamutItemSource();
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            ColorGamutGridSource = null;
            R_OriginalGamut = new Point();
            G_OriginalGamut = new Point();
            B_OriginalGamut = new Point();
            LedColorGamutInfo = null;
            InitHisCollect();
            return true;
        }
        /// <summary>
        /// 清除采集结果数据
        /// </summary>
        /// <returns></returns>
        public bool InitHisCollect()
        {
            // Resets collection history to "---" placeholders, hides the white point and marks
            // colour temperature as not calibrated; always returns true.
            IsShowWhitePoint = false;
            IsBrightTime = "---";
            IsColorTempreture2 = false;
            GrayAddDate = "---";
            ColorGamutAddDate = "---";
            WhiteDotCoordinate = "---";
            return true;
        }
        #endregion
    }
}
