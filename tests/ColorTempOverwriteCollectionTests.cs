/*
 * Tests of the ColorTempOverwriteCollection step. InitCollect receives x and y as its parameters,
 * and StartCollectAsync reports the step, a MeasureInfo with that point, and a localised message
 * through its callback. Run blocks on a TaskCompletionSource for up to ten seconds, so a callback
 * that never fires fails the test instead of hanging. The language test changes the static
 * ModeBase.Language and restores zh-CN in finally, so later tests get the default text.
 */
using System;
using System.Threading.Tasks;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using ImageQualityEngine.Collection;
using LangStrResource;
using Xunit;

namespace ImageQualityEngine.Tests
{
    public class ColorTempOverwriteCollectionTests
    {
        /// <summary>
        /// Runs the step as the capture flow does and waits for its callback.
        /// </summary>
        private static Tuple<ICollectable, object, string> Run(ColorTempOverwriteCollection step)
        {
            var done = new TaskCompletionSource<Tuple<ICollectable, object, string>>();
            step.StartCollectAsync((collectable, result, message) => done.SetResult(Tuple.Create(collectable, result, message)));
            // Wait returns false on timeout, which fails this assert instead of blocking forever.
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(10)));
            return done.Task.Result;
        }

        [Fact]
        public void StartCollectAsync_HandsTheCallbackTheStepItsWhitePointAndMessage()
        {
            var step = new ColorTempOverwriteCollection();
            // The first argument is passed as null, and the parameters after it are the white
            // point's x and y.
            Assert.Equal(Tuple.Create(true, 1), step.InitCollect(null, 0.3127, 0.329));

            var callback = Run(step);

            Assert.Same(step, callback.Item1);
            Assert.Equal(CollectStateEnum.Success, step.CollectState);
            var white = Assert.IsType<MeasureInfo>(callback.Item2);
            Assert.Equal(0.3127, white.X);
            Assert.Equal(0.329, white.Y);
            Assert.Equal("白色温复写！", callback.Item3);
        }

        [Fact]
        public void InitCollect_WithFewerThanTwoParameters_LeavesWhiteOverDataUnset()
        {
            var step = new ColorTempOverwriteCollection();

            // With only x given, InitCollect still reports success but leaves WhiteOverData null,
            // and the callback then carries a null result.
            Assert.True(step.InitCollect(null, 0.3127).Item1);

            Assert.Null(step.WhiteOverData);
            Assert.Null(Run(step).Item2);
        }

        [Fact]
        public void Message_IsInTheLanguageThatTheHostSets()
        {
            // Language selects which embedded language table GetLangStrEx reads, so the step's
            // message must come back in English.
            ModeBase.Language = "en-US";
            try
            {
                var step = new ColorTempOverwriteCollection();
                step.InitCollect(null, 0.3127, 0.329);

                Assert.Equal("White color temperature overwritten!", Run(step).Item3);
                // A key that the language lacks keeps the code's own text.
                Assert.Equal("未知", ModeBase.GetLangStrEx("未知", "img_NoSuchKey"));
            }
            finally
            {
                ModeBase.Language = "zh-CN";
            }
        }
    }
}
