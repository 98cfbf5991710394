/*
 * Tests that CollectModel reads back from JSON through JsonHelper.FromJson, and that
 * LEDColorGamutInfo.DeepCopy copies down to the white point.
 */
using Commom.Helper;
using Common.ImageQuality.CommonData;
using Xunit;

namespace ImageQualityEngine.Tests
{
    public class CommonDataTests
    {
        [Fact]
        public void ProjectKey_ReadsBackFromItsJsonText_AndUnreadableTextGivesNull()
        {
            var key = JsonHelper.FromJson<CollectModel>("{\"ModeName\":\"Mode1\",\"CollectHz\":60,\"IsComplete\":true}");

            Assert.Equal("Mode1", key.ModeName);
            Assert.Equal(60, key.CollectHz);
            // The "IsComplete" key in the JSON must fill isComplete.
            Assert.True(key.isComplete);
            // Text that is not JSON must give null rather than an exception.
            Assert.Null(JsonHelper.FromJson<CollectModel>("Mode1, 60 Hz"));
        }

        [Fact]
        public void DeepCopy_LeavesTheOriginalWhitePointAlone()
        {
            var original = new LEDColorGamutInfo { TargetColorGamnut = new ColorGamut { WhitePoint = new OneColorPoint { X = 0.3127, Y = 0.329 } } };

            // Changing the copy's white point must leave the original at 0.3127, so the copy
            // cannot share the OneColorPoint.
            original.DeepCopy().TargetColorGamnut.WhitePoint.X = 0.28;

            Assert.Equal(0.3127, original.TargetColorGamnut.WhitePoint.X);
        }
    }
}
