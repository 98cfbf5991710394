/*
 * Stores a fixed white measurement coordinate from the init parameters and, when started, hands
 * that coordinate back through the caller's callback on a background task. Pause, continue and
 * stop only record a status value, which the start method does not consult. Call InitCollect
 * before StartCollectAsync, or the callback receives a null coordinate.
 */
using System;
using System.Threading.Tasks;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using LangStrResource;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 色温复写.
    /// </summary>
    public class ColorTempOverwriteCollection : ICollectable
    {
        private const string Tag = nameof(ColorTempOverwriteCollection);

        /// <inheritdoc />
        public CollectStateEnum CollectState { get; set; }

        /// <inheritdoc />
        public object Result { get; set; }

        /// <inheritdoc />
        public string Message { get; set; }

        /// <inheritdoc />
        public Action<ProcessDataModel> CollectProgress { get; set; }

        /// <summary>
        /// 白色固定采集坐标
        /// </summary>
        public MeasureInfo WhiteOverData { get; set; }

        /// <inheritdoc />
        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.None;

        /// <inheritdoc />
        public bool IsInit { get; set; } = false;
        
        /// <inheritdoc />
        public CollectStatus CollectStatus { get; set; } = CollectStatus.Stop;

        /// <inheritdoc />
        public int Index { get; set; }

        /// <inheritdoc />
        public ProcessType ProcessTypeEnum { get; set; }

        /// <summary>
        /// 构造函数.
        /// </summary>
        public ColorTempOverwriteCollection()
        {
            Index = 4;
            ProcessTypeEnum = ProcessType.ProcessCommon;
        }

        /// <inheritdoc />
        public bool ContinuedCollect()
        {
            // Only records the status; no running work is resumed here.
            CollectStatus = CollectStatus.Continue;
            return true;
        }

        /// <inheritdoc />
        public bool PauseCollect()
        {
            CollectStatus = CollectStatus.Pause;
            return true;
        }

        /// <inheritdoc />
        public bool StopCollect()
        {
            CollectStatus = CollectStatus.Stop;
            return true;
        }

        /// <inheritdoc />
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            if (pars != null && pars.Length >= 2)
            {
                WhiteOverData = new MeasureInfo
                {
                    X = Convert.ToDouble(pars[0]),
                    Y = Convert.ToDouble(pars[1]),
                };
            }

            IsInit = true;
            // The result is (true, 1) whether or not coordinates were supplied.
            return new Tuple<bool, int>(true, 1);
        }

        /// <inheritdoc />
        public void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            // Returns at once and the callback runs on a thread-pool thread, so UI callers must
            // marshal back themselves. isAutoCollect and pars are not used.
            Task.Run(() =>
            {
                // State is set before invoking, so the callback already sees Success.
                CollectState = CollectStateEnum.Success;
                // The coordinate travels only as the callback argument; Result is left unset.
                action?.Invoke(this, WhiteOverData, ModeBase.GetLangStrEx("白色温复写！", "img_WhiteClrOverride"));
            });
        }
    }
}
