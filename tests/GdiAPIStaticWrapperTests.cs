/*
 * Runs the display calls of GdiAPIStaticWrapper against a machine file that lists three modes as
 * "display <depth> <rate>" lines, with 32-bit 60 Hz as the current mode. A rate within 1 Hz of a
 * listed one counts as found. Three device class GUIDs are also pinned to their text.
 */
using System;
using Sony.Utilities.VPM.SPMCommon;
using Xunit;

namespace SPMTests
{
    /// <summary>
    /// The display calls through the display stand-in, and the device class GUIDs.
    /// </summary>
    public class GdiAPIStaticWrapperTests
    {
        public GdiAPIStaticWrapperTests()
        {
            TestMachine.Use("display 32 60\ndisplay 32 40\ndisplay 16 60\n");
        }

        [Fact]
        public void SetDisplayColor_ChangesToAListedDepthOnly()
        {
            // Changing to 16 keeps the current 60 Hz; a second call for 16, which is already
            // current, fails, and 24 is not listed.
            Assert.True(GdiAPIStaticWrapper.SetDisplayColor(16));
            Assert.Equal("display 16 60", TestMachine.CurrentDisplay());
            Assert.False(GdiAPIStaticWrapper.SetDisplayColor(16));
            Assert.False(GdiAPIStaticWrapper.SetDisplayColor(24));
            Assert.Equal("display 16 60", TestMachine.CurrentDisplay());
        }

        [Fact]
        public void SetRefreshRate_ChangesToAListedRateOnly()
        {
            Assert.True(GdiAPIStaticWrapper.SetRefreshRate(40));
            Assert.Equal("display 32 40", TestMachine.CurrentDisplay());
            Assert.False(GdiAPIStaticWrapper.SetRefreshRate(75));
        }

        [Fact]
        public void GetRefreshRate_AcceptsOneHertzOfDeviation()
        {
            // 59 maps to 60 and 41 maps to 40; 50 is more than 1 Hz from both and gives -1.
            Assert.Equal(60, GdiAPIStaticWrapper.GetRefreshRate(59));
            Assert.Equal(40, GdiAPIStaticWrapper.GetRefreshRate(41));
            Assert.Equal(-1, GdiAPIStaticWrapper.GetRefreshRate(50));
        }

        [Fact]
        public void CheckColorQuality_NeedsBothDepths()
        {
            // 32-bit and 16-bit are both listed, but 24-bit is not.
            Assert.True(GdiAPIStaticWrapper.CheckColorQuality(32, 16));
            Assert.False(GdiAPIStaticWrapper.CheckColorQuality(32, 24));
        }

        [Fact]
        public void CheckRefreshRate_AcceptsOneHertzOfDeviationForBothRates()
        {
            // 59 passes for 60 and 41 passes for 40, but 42 is 2 Hz from 40 and fails.
            Assert.True(GdiAPIStaticWrapper.CheckRefreshRate(59, 40));
            Assert.True(GdiAPIStaticWrapper.CheckRefreshRate(60, 41));
            Assert.False(GdiAPIStaticWrapper.CheckRefreshRate(60, 42));
        }

        [Fact]
        public void DeviceClassGuid_GivesTheSetupClasses()
        {
            Assert.Equal(new Guid("4d36e97d-e325-11ce-bfc1-08002be10318"), DeviceClassGuid.GUID_DEVCLASS_SYSTEM);
            Assert.Equal(new Guid("4d36e965-e325-11ce-bfc1-08002be10318"), DeviceClassGuid.GUID_DEVCLASS_CDROM);
            Assert.Equal(new Guid("72631e54-78a4-11d0-bcf7-00aa00b7b32a"), DeviceClassGuid.GUID_DEVICE_BATTERY);
        }
    }
}
