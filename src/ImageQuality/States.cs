namespace ImageQuality
{
    /// <summary>
    /// 开关状态 shared by the panels of every mode.
    /// </summary>
    public class ON_OFF_State
    {
        public static ON_OFF_State Instance { get; } = new ON_OFF_State();

        /// <summary>
        /// 22bit+ (XBit) on.
        /// </summary>
        public bool IsXbitEN { get; set; }

        /// <summary>
        /// Gray coefficients on.
        /// </summary>
        public bool IsGrayCoefficientEN { get; set; }
    }

    /// <summary>
    /// 接收卡功能列表
    /// </summary>
    public class ConstFunctionList
    {
        public static ConstFunctionList Instance { get; } = new ConstFunctionList();

        /// <summary>
        /// True when the connected receiving card lacks colour assessment.
        /// </summary>
        public bool IsMultiModeHighBitGamma { get; set; }
    }
}
