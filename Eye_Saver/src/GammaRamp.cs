using System;
using System.IO;
using System.Security.Cryptography;

namespace Eye_Saver
{
    class GammaRamp
    {
        private static IntPtr screenDC = IntPtr.Zero;
        private static WinApi.RAMP? keptRamp = null;
        private static bool flag_isMagInitialized = false;

        private static WinApi.RAMP NewRamp()
        {
            return new WinApi.RAMP() { Red = new ushort[256], Green = new ushort[256], Blue = new ushort[256] };
        }

        /// <summary>
        /// The ramp of a mode: level i becomes i * 256 scaled by the brightness, and blue is
        /// further scaled by what the blue filter leaves of it.
        /// </summary>
        public static WinApi.RAMP GetRamp(ScreenMode mode)
        {
            WinApi.RAMP ramp = NewRamp();
            for (int i = 0; i < 256; i++)
            {
                int level = i * 256 * mode.brightness / 100;
                ramp.Red[i] = (ushort)level;
                ramp.Green[i] = (ushort)level;
                ramp.Blue[i] = (ushort)(level * (100 - mode.blueFilter) / 100);
            }
            return ramp;
        }

        /// <summary>
        /// Colour matrix of the mode's effects: a colour is a row (R, G, B, A, 1) multiplied by it.
        /// </summary>
        private static float[,] GetColorEffect(ScreenMode mode)
        {
            float[,] matrix = new float[5, 5];
            for (int i = 0; i < 5; i++)
                matrix[i, i] = 1;
            for (int j = 0; j < 3; j++)
            {
                if (mode.grayscale)
                {
                    matrix[0, j] = 0.3f;
                    matrix[1, j] = 0.59f;
                    matrix[2, j] = 0.11f;
                }
                if (mode.invert)
                {
                    for (int i = 0; i < 3; i++)
                        matrix[i, j] = -matrix[i, j];
                    matrix[4, j] = 1;
                }
            }
            return matrix;
        }

        private static IntPtr ScreenDC()
        {
            if (screenDC == IntPtr.Zero)
                screenDC = WinApi.GetDC(IntPtr.Zero);
            return screenDC;
        }

        public static void Set(ScreenMode mode)
        {
            keptRamp = GetRamp(mode);
            KeepIt();

            if (!flag_isMagInitialized)
                flag_isMagInitialized = WinApi.MagInitialize();
            WinApi.MagSetFullscreenColorEffect(GetColorEffect(mode));
        }

        /// <summary>
        /// Sets the kept ramp again, since other programs reset it.
        /// </summary>
        public static void KeepIt()
        {
            if (keptRamp == null)
                return;
            WinApi.RAMP ramp = keptRamp.Value;
            WinApi.SetDeviceGammaRamp(ScreenDC(), ref ramp);
        }

        private static WinApi.RAMP GetScreenRamp()
        {
            WinApi.RAMP ramp = NewRamp();
            WinApi.GetDeviceGammaRamp(ScreenDC(), ref ramp);
            return ramp;
        }

        public static void Export()
        {
            WinApi.RAMP ramp = GetScreenRamp();
            using (StreamWriter file = new StreamWriter(Common.userSettingsDir + "\\gammaRamp.txt"))
            {
                for (int i = 0; i < 256; i++)
                    file.WriteLine(i + ";" + ramp.Red[i] + ";" + ramp.Green[i] + ";" + ramp.Blue[i]);
            }
        }

        public static string GetGammaHash()
        {
            WinApi.RAMP ramp = GetScreenRamp();
            byte[] rampBytes = new byte[3 * 256 * sizeof(ushort)];
            Buffer.BlockCopy(ramp.Red, 0, rampBytes, 0, 512);
            Buffer.BlockCopy(ramp.Green, 0, rampBytes, 512, 512);
            Buffer.BlockCopy(ramp.Blue, 0, rampBytes, 1024, 512);
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(rampBytes)).Replace("-", "").ToLower();
            }
        }
    }
}
