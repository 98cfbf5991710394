using System;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;

namespace Common.ImageQuality.Interface
{
    /// <summary>
    /// 采集步骤: one step of the capture flow.
    /// </summary>
    public interface ICollectable
    {
        /// <summary>
        /// The state that the step reports when it finishes.
        /// </summary>
        CollectStateEnum CollectState { get; set; }

        /// <summary>
        /// The step's result.
        /// </summary>
        object Result { get; set; }

        /// <summary>
        /// The step's message.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Progress of the step.
        /// </summary>
        Action<ProcessDataModel> CollectProgress { get; set; }

        /// <summary>
        /// What the step captures.
        /// </summary>
        CollectTypeEnum CollectTypeEnum { get; set; }

        /// <summary>
        /// True once InitCollect has run.
        /// </summary>
        bool IsInit { get; set; }

        /// <summary>
        /// Running, paused or stopped.
        /// </summary>
        CollectStatus CollectStatus { get; set; }

        /// <summary>
        /// The step's place in the flow.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// The kind of processing.
        /// </summary>
        ProcessType ProcessTypeEnum { get; set; }

        /// <summary>
        /// Continues a paused step.
        /// </summary>
        bool ContinuedCollect();

        /// <summary>
        /// Pauses the step.
        /// </summary>
        bool PauseCollect();

        /// <summary>
        /// Stops the step.
        /// </summary>
        bool StopCollect();

        /// <summary>
        /// Prepares the step with the step before it and its parameters.
        /// </summary>
        Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars);

        /// <summary>
        /// Runs the step and hands the callback the step, its result and its message.
        /// </summary>
        void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars);
    }
}
