using System;
using Xunit;

namespace Game.Tests
{
    // src has its own Assert class.
    using Assert = Xunit.Assert;

    // TimeUtil keeps a whole-second offset between the device clock and the server's, which
    // TrustedTime.Refresh sets on resume (nothing in the game reads it back).
    public class TimeUtilTests : IDisposable
    {
        static int DeviceNow()
        {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public void Dispose()
        {
            TimeUtil.SetServerTS(DeviceNow());
        }

        [Fact]
        public void ServerTimeAndRemainingTimeFollowTheOffset()
        {
            int serverNow = DeviceNow() - 100;
            TimeUtil.SetServerTS(serverNow);

            Assert.InRange((DateTime.UtcNow - TimeUtil.GetUtcTimeNow()).TotalSeconds, 99, 102);
            Assert.InRange(TimeUtil.GetLocalTS() - serverNow, -1, 2);
            Assert.Equal(1, TimeUtil.CompareLocalTimeTs(serverNow - 10));
            Assert.Equal(-1, TimeUtil.CompareLocalTimeTs(serverNow + 10));
            // Counted from the start, within zero and the whole.
            Assert.InRange(TimeUtil.GetRemainTimeWithSince1970SecUtc(serverNow - 100, 300), 198, 201);
            Assert.Equal(300, TimeUtil.GetRemainTimeWithSince1970SecUtc(serverNow + 60, 300));
            Assert.Equal(0, TimeUtil.GetRemainTimeWithSince1970SecUtc(serverNow - 1000, 300));
        }
    }
}
