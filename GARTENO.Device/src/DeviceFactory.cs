namespace GARTENO.Device
{
    public static class DeviceFactory
    {
        /// <summary>
        /// The part number is ignored; every call returns a new SD2GARTENO24 device.
        /// </summary>
        public static IDevice GetDevice(string partNumber)
        {
            return new SD2GARTENO24.Device();
        }
    }
}
