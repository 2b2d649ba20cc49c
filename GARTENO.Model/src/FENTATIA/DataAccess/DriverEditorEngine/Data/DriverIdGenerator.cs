using System;
using System.Linq;
using System.Net.NetworkInformation;
using FENTATIA.DataAccess.DriverEditorEngine.Extensions;

namespace FENTATIA.DataAccess.DriverEditorEngine.Data
{
    /// <summary>
    /// Driver Id number is a 64bits integer number.
    /// The 4 least significant bits are a random value.
    /// The next 36 bits are the value of UnixEpoch time but divided by 100 so the tima value calculation will have ticks of 100 miliseconds so this bits will last for 2179 years from 1970.
    /// The upper bits are derived from the OUI part of the PC Network device mac address.
    /// 
    /// So Driver Id Generator for PC app is not 100% unique beacause of the posible (although little) collision of coincidence of PC generation time and PC Mac Id.
    /// </summary>
    public static class DriverIdGenerator
    {
        /// <summary>
        /// Combines the PC network address with the current time in 100 ms ticks, so two ids built
        /// within the same tick on the same PC can only differ in the random low bits.
        /// </summary>
        public static long GenerateNewIdDriver()
        {
            long pcMacAddress = GetPcMacAddress();
            long epochDeci = DateTime.Now.GetEpochDecis();

            return IdDriverCalculation(pcMacAddress, epochDeci);
        }

        /// <summary>
        /// True when the bits above bit 40 equal 0x19EE, the value compared here as the OUI part.
        /// </summary>
        public static bool IdDriverFromVmuc(long iddriver)
        {
            long ouiMac = IdDriverOuiMacExtract(iddriver);
            const long hexVum = 0x19EE;

            return ouiMac == hexVum;
        }

        /// <summary>
        /// Any id below 0x19EE100000 counts as this kind; ids built by IdDriverCalculation always
        /// have at least 1 in bits 56 and up, so they are never below it.
        /// </summary>
        public static bool IdDriverIsCalmeto(long iddriver)
        {
            const long hexVum = 0x19EE100000;

            return iddriver < hexVum;
        }

        public static long IdDriverCalculation(long macAddress, long epochDeci)
        {
            Random rnd = new Random();
            // Random.Next excludes its upper bound, so the low nibble ranges 0 to 14 and never 15.
            byte bits = Convert.ToByte((byte) 0x0F & rnd.Next(0, 0x0F));

            // Drops the lower 24 bits of the 48-bit address, keeping the 24-bit OUI.
            long firtsMac = macAddress >> 24;

            // Takes the top OUI byte modulo 0x7F, so the value stays below 0x7F and bit 63 stays
            // clear, which keeps the id positive.
            long value2 = ((firtsMac >> 16) % 0x7F);

            // Zero is mapped to 1 so the top field is never empty.
            if (value2 == 0) value2 = 0x00000001;

            long value3 = (value2 << 16) | (firtsMac & 0xFFFF);

            // Bits 0-3 hold the random nibble, bits 4-39 the time ticks and bits 40-62 the
            // OUI-derived value; the time must fit in 36 bits or it overlaps the OUI field.
            ulong result = bits | (ulong) (epochDeci << 4) | (ulong) (value3 << 40);

            return (long) result;
        }

        private static long GetPcMacAddress()
        {
            NetworkInterface[] networks = NetworkInterface.GetAllNetworkInterfaces();

            // Choose first address Up, if not use first one.
            NetworkInterface network =
                networks
                    .Where(x => x.OperationalStatus == OperationalStatus.Up)
                    .FirstOrDefault();

            // Falls back to the first interface when none is up; with no interfaces at all the
            // address becomes 0.
            network = network ?? networks.FirstOrDefault();

            string pMac = (network?.GetPhysicalAddress() ?? PhysicalAddress.None).ToString();

            if (string.IsNullOrEmpty(pMac))
                return 0;

            // PhysicalAddress.ToString gives hex digits without separators, so it parses directly
            // as base 16.
            long longMac = Convert.ToInt64(pMac, 16);

            return longMac;
        }

        public static long IdDriverOuiMacExtract(long iddriver)
        {
            return iddriver >> 40;
        }
    }
}
