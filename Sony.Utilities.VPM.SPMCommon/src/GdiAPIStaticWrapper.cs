using System.Runtime.InteropServices;

namespace Sony.Utilities.VPM.SPMCommon
{
    public class GdiAPIStaticWrapper
    {
        // Device display settings
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)] 
        private struct DevMode
        {
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        private const int ENUM_CURRENT_SETTINGS = -1;

        // Change Settings flags.
        private const int DM_DISPLAYFREQUENCY = 0x400000;
        private const int DM_BITSPERPEL = 0x40000;

        private const int CDS_UPDATEREGISTRY = 0x00000001;
        private const int CDS_GLOBAL = 0x00000008;
        private const int CDS_RESET = 0x40000000;
        private const int REFRESH_RATE_DEVIATION = 1;
 
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static private extern int ChangeDisplaySettings(ref DevMode devMode, int dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static private extern bool EnumDisplaySettings(int deviceName, int modeNum, ref DevMode devMode);

        // This class cannot be instantiated.
        private GdiAPIStaticWrapper()
        {
        }

        /// <summary>
        /// Set the Color depth
        /// </summary>
        /// <param name="colorValue">Value of the color in bits</param>
        /// <returns>BOOL TRUE if success</returns>
        static public bool SetDisplayColor(int colorValue)
        {
            bool retVal = false;

            // One structure is reused for each call; only dmSize is filled in before the query,
            // and the query fills in the rest.
            DevMode dm = new DevMode();
            // dmSize must be set before the call; Windows reads it to tell which version of the
            // structure it was given.
            dm.dmSize = (short)Marshal.SizeOf(typeof(DevMode));

            // Passing 0 as the device name targets the display the calling thread runs on, and
            // ENUM_CURRENT_SETTINGS asks for the active mode instead of a listed one.
            if (EnumDisplaySettings(0, ENUM_CURRENT_SETTINGS, ref dm))
            {
                // When the depth already matches, nothing is changed and false is returned, so
                // false does not always mean the change failed.
                if (dm.dmBitsPerPel != colorValue)
                {
                    dm.dmBitsPerPel = colorValue;
                    // Zero means the mode was applied; any other result leaves retVal false.
                    // UPDATEREGISTRY saves the mode, GLOBAL applies it for all users, and RESET
                    // forces the change even when the settings look the same.
                    int lRetVal = ChangeDisplaySettings(ref dm, CDS_UPDATEREGISTRY | CDS_GLOBAL | CDS_RESET);
                    retVal = (lRetVal == 0) ? true : false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Set the refresh Rate
        /// </summary>
        /// <param name="rateValue">Frequency</param>
        /// <returns>BOOL TRUE if success</returns>
        static public bool SetRefreshRate(int rateValue)
        {
            bool retVal = false;

            DevMode dm = new DevMode();
            dm.dmSize = (short)Marshal.SizeOf(typeof(DevMode));

            if (EnumDisplaySettings(0, ENUM_CURRENT_SETTINGS, ref dm))
            {
                // As with colour depth, a rate that is already active gives false without calling
                // ChangeDisplaySettings.
                if (dm.dmDisplayFrequency != rateValue)
                {
                    // The exact value is sent; no ±1 Hz tolerance applies here, so callers can
                    // first use GetRefreshRate to pick a listed rate.
                    dm.dmDisplayFrequency = rateValue;
                    int lRetVal = ChangeDisplaySettings(ref dm, CDS_UPDATEREGISTRY | CDS_GLOBAL | CDS_RESET);
                    retVal = (lRetVal == 0) ? true : false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Check if the supplied low quality and high quality colors are supported in the current system.
        /// </summary>
        /// <param name="lowQuality">Color depth in bits for low quality</param>
        /// <param name="iHighQuality">Color depth in bits for high quality</param>
        /// <returns>BOOL true if successful </returns>
        static public bool CheckColorQuality(int lowQuality, int iHighQuality)
        {
            bool bStatus = false;
            bool blowColor = false;
            bool biHighColor = false;

            DevMode dm = new DevMode();
            dm.dmSize = (short)Marshal.SizeOf(typeof(DevMode));

            // Mode indexes start at 0 and the loop stops at the first index Windows rejects; with
            // no modes it returns false.
            for(int i = 0; EnumDisplaySettings(0, i, ref dm); i++)
            {
                if (lowQuality == dm.dmBitsPerPel)
                {
                    blowColor = true;
                }
                if(iHighQuality == dm.dmBitsPerPel)
                {
                    biHighColor = true;
                }

                //Both found.
                if(blowColor == true)
                {
                    if(biHighColor == true)
                    {
                        bStatus = true;
                        break;
                    }
                }
            }
            return bStatus;
        }

        /// <summary>
        /// Check if the supplied low and high display frequencies are supported in the current system.
        /// </summary>
        /// <param name="lowFreq">low frequency specified in Hz</param>
        /// <param name="highFreq">high frequency specified in Hz</param>
        static public bool CheckRefreshRate(int lowFreq, int highFreq)
        {
            bool bStatus = false;
            bool blowFreq = false;
            bool biHighFreq = false;

            DevMode dm = new DevMode();
            dm.dmSize = (short)Marshal.SizeOf(typeof(DevMode));

            for (int i = 0; EnumDisplaySettings(0, i, ref dm); i++)
            {
                //check for low freq range 
                if ((lowFreq - REFRESH_RATE_DEVIATION <= dm.dmDisplayFrequency) && 
                             (dm.dmDisplayFrequency <= lowFreq + REFRESH_RATE_DEVIATION))
                {
                    blowFreq = true;
                }
                //check for high freq range
                if ((highFreq - REFRESH_RATE_DEVIATION <= dm.dmDisplayFrequency) &&
                             (dm.dmDisplayFrequency <= highFreq + REFRESH_RATE_DEVIATION))
                {
                    biHighFreq = true;
                }

                //Both found.
                if(blowFreq == true)
                {
                    if(biHighFreq == true)
                    {
                        bStatus = true;
                        break;
                    }
                }
            }

            return bStatus;
        }

        /// <summary>
        /// Get the refresh rate that matches the specified option.
        /// </summary>
        /// <param name="freqValue"> required refresh rate value </param>
        /// <returns><c>refreshRateValue</c></returns>
        /// <remarks>Refresh rates of  ±1 Hz deviation is accepted</remarks>
        static public int GetRefreshRate(int freqValue)
        {
            // -1 is returned when no listed mode falls within the tolerance.
            int refreshRateValue = -1;

            DevMode dm = new DevMode();
            dm.dmSize = (short)Marshal.SizeOf(typeof(DevMode));

            for (int i = 0; EnumDisplaySettings(0, i, ref dm); i++)
            {
                //check for freq range 
                if ((freqValue - REFRESH_RATE_DEVIATION <= dm.dmDisplayFrequency) &&
                             (dm.dmDisplayFrequency <= freqValue + REFRESH_RATE_DEVIATION))
                {
                    refreshRateValue = dm.dmDisplayFrequency;
                    break;
                }
            }

            return refreshRateValue;
        }
    }
}
