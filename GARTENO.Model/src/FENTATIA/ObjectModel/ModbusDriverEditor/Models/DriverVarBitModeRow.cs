/*
 * One named bit of a bit-mode variable, with its ON and OFF labels, its MakeSignal flag, a copy
 * method and field-by-field equality.
 */
namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverVarBitModeRow
    {
        public string Name { get; set; }

        public int Bit { get; set; }

        public string LabelOn { get; set; } = "ON";

        public string LabelOff { get; set; } = "OFF";

        public bool MakeSignal { get; set; } = true;

        public DriverVarBitModeRow(string name, int bit)
        {
            Name = name;
            Bit = bit;
        }

        /// <summary>
        /// Leaves Name null and Bit 0; LabelOn, LabelOff and MakeSignal keep their initializer
        /// defaults, which also apply with the two-argument constructor.
        /// </summary>
        public DriverVarBitModeRow()
        {
        }

        public DriverVarBitModeRow GetCopy()
        {
            return new DriverVarBitModeRow
            {
                Name = Name,
                Bit = Bit,
                MakeSignal = MakeSignal,
                LabelOff = LabelOff,
                LabelOn = LabelOn
            };
        }

        public bool IsEqualTo(DriverVarBitModeRow cmp)
        {
            // The string fields compare with ==, which is ordinal and case-sensitive.
            if (Name != cmp.Name ||
                Bit != cmp.Bit ||
                MakeSignal != cmp.MakeSignal ||
                LabelOn != cmp.LabelOn ||
                LabelOff != cmp.LabelOff)
            {
                return false;
            }

            return true;
        }
    }
}
