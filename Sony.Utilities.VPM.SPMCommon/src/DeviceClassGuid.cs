/*
 * Holds a fixed set of named Guid values exposed as static read-only properties. The class keeps
 * no state and cannot be instantiated from outside, so callers read the values directly from the
 * type.
 */
using System;

namespace Sony.Utilities.VPM.SPMCommon
{
    public class DeviceClassGuid
    {
        /// <summary>
        /// Private, so no instance can be created outside the class and the type is used only
        /// through its static properties.
        /// </summary>
        private DeviceClassGuid()
        {
        }

        /// <summary>
        /// Expression-bodied, so each read parses the string and returns a new Guid instead of a
        /// cached field; the values from separate reads still compare equal.
        /// </summary>
        public static Guid GUID_DEVCLASS_MTD =>
            new Guid("4d36e970-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_SYSTEM =>
        new Guid("4d36e97d-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_BIOMETRIC =>
        new Guid("53d29ef7-377c-4d14-864b-eb3a85769359");

        public static Guid GUID_DEVCLASS_1394 =>
        new Guid("6bdd1fc1-810f-11d0-bec7-08002be2092f");

        public static Guid GUID_DEVCLASS_MEDIA =>
        new Guid("4d36e96c-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_HDC =>
        new Guid("4d36e96a-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_PCMCIA =>
        new Guid("4d36e977-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_MODEM =>
        new Guid("4d36e96d-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_CDROM =>
        new Guid("4d36e965-e325-11ce-bfc1-08002be10318");

        public static Guid GUID_DEVCLASS_USB =>
        new Guid("36fc9e60-c465-11cf-8056-444553540000");

        public static Guid GUID_CLASS_USB_HOST_CONTROLLER =>
        new Guid("3abf6f2d-71c4-462a-8a92-1e6861e6af27");

        /// <summary>
        /// Guid parsing ignores letter case, so the uppercase hex digits here give the same value
        /// as an all-lowercase string.
        /// </summary>
        public static Guid GUID_DEVICE_BATTERY =>
        new Guid("72631e54-78A4-11d0-bcf7-00aa00b7b32a");
    }
}
