using Eye_Saver;
using Xunit;

namespace Tests
{
    public class GammaRampTests
    {
        [Fact]
        public void RampIsScaledByBrightnessAndBlueFilter()
        {
            WinApi.RAMP ramp = GammaRamp.GetRamp(new ScreenMode() { brightness = 80, blueFilter = 25 });

            Assert.Equal(256, ramp.Blue.Length);
            Assert.Equal(0, ramp.Red[0]);
            Assert.Equal(20480, ramp.Red[100]); // 100 * 256 * 80 %
            Assert.Equal(20480, ramp.Green[100]);
            Assert.Equal(15360, ramp.Blue[100]); // and 75 % of that
            Assert.Equal(52224, ramp.Green[255]);
            Assert.Equal(39168, ramp.Blue[255]);
        }
    }
}
