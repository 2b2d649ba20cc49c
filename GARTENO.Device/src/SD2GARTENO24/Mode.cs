namespace GARTENO.Device.SD2GARTENO24 
{
    using GARTENO.Device.Messages;

    /// <summary>
    /// Mode of the device module.
    /// </summary>
    internal enum Mode
    {
        /// <summary>
        /// Boot is the state in which the bootloader commands apply.
        /// </summary>
        Boot,
        Run,
    }
}
