using System;
using System.Collections.Generic;

namespace Common.Params
{
    /// <summary>
    /// 全局状态
    /// </summary>
    public class ConstValue
    {
        /// <summary>
        /// The host invokes this after it changes the language.
        /// </summary>
        public static Action SwitchLanguage;

        public static ConstValue Instance { get; } = new ConstValue();

        /// <summary>
        /// True while a project is edited offline, when nothing may be sent to the screen.
        /// </summary>
        public bool IsEditing { get; set; }
    }

    /// <summary>
    /// 工程数据
    /// </summary>
    public class CommonConstValue
    {
        public static CommonConstValue Instance { get; } = new CommonConstValue();

        public ReceiverCard ReceiverCardInstance { get; } = new ReceiverCard();
    }

    /// <summary>
    /// 接收卡数据
    /// </summary>
    public class ReceiverCard
    {
        /// <summary>
        /// The saved image-quality record of each mode: CollectModel keys and ImageEngineCollectInfo
        /// values, or the JSON text of both straight after a project file is read.
        /// </summary>
        public Dictionary<object, object> ChipListImageQuality { get; } = new Dictionary<object, object>();
    }
}
