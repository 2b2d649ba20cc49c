/*
 * Holds a driver's device address as three numbered parts, each with its own minimum and maximum,
 * defaulting to 1 and 255. GetCopy duplicates every value and can move the copy under another
 * driver by taking that driver's IdDriver.
 */
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverAddress
    {
        private int _addr1Min = 1;
        private int _addr1Max = 255;
        public long IdDriver { get; set; }
        public DEVICE_SIDE Device { get; set; }
        public string NumAddr { get; set; }
        public int Addr1
        {
            get;
            set;
        } = 1;

        public int Addr1Min
        {
            get => _addr1Min;
            set
            {
                // Values outside 1..255 (byte.MaxValue) are ignored and the previous bound kept;
                // the Addr2 and Addr3 bounds and the address values themselves are stored without
                // any range check.
                if (value >= 1 && value <= byte.MaxValue)
                    _addr1Min = value;
            }
        }

        public int Addr1Max
        {
            get => _addr1Max;
            set
            {
                if (value >= 1 && value <= byte.MaxValue)
                    _addr1Max = value;
            }
        }

        public int Addr2
        {
            get;
            set;
        } = 1;

        public int Addr2Min
        {
            get;
            set;
        } = 1;

        public int Addr2Max
        {
            get;
            set;
        } = 255;

        public int Addr3
        {
            get;
            set;
        } = 1;

        public int Addr3Min
        {
            get;
            set;
        } = 1;

        public int Addr3Max
        {
            get;
            set;
        } = 255;

        /// <summary>
        /// Without newParent the copy keeps this IdDriver; the copied Addr1 bounds pass through the
        /// checking setters and are accepted because they already lie in range.
        /// </summary>
        public DriverAddress GetCopy(DriverItem newParent = null)
        {
            var idDr = IdDriver;
            if (newParent != null)
                idDr = newParent.IdDriver;

            return new DriverAddress()
            {
                IdDriver = idDr,
                Device = Device,
                NumAddr = NumAddr,
                Addr1 = Addr1,
                Addr2 = Addr2,
                Addr3 = Addr3,
                Addr1Min = Addr1Min,
                Addr1Max = Addr1Max,
                Addr2Min = Addr2Min,
                Addr2Max = Addr2Max,
                Addr3Min = Addr3Min,
                Addr3Max = Addr3Max
            };
        }
    }
}
