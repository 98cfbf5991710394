namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// 采集结果状态
    /// </summary>
    public enum CollectStateEnum
    {
        Success,
    }

    /// <summary>
    /// 采集项
    /// </summary>
    public enum CollectTypeEnum
    {
        None,
        Color,
        Luminace,
        Gray,
        WhiteReplace,
        WhiteOverwrite,
    }

    /// <summary>
    /// 采集运行状态
    /// </summary>
    public enum CollectStatus
    {
        Stop,
        Continue,
        Pause,
    }

    /// <summary>
    /// 处理类型
    /// </summary>
    public enum ProcessType
    {
        ProcessCommon,
    }

    /// <summary>
    /// 采集方案
    /// </summary>
    public enum CollectFunEnum
    {
        Auto,
        Manual,
        Advanced,
    }

    /// <summary>
    /// LED颜色
    /// </summary>
    public enum LEDColorType
    {
        R,
        G,
        B,
    }
}
