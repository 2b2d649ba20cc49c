/*
 * A rule attached to a driver variable, identified by driver id, group id and variable name, with
 * a copy method and a field-by-field equality check.
 */
namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverVarRules
    {
        public long IdDriver { get; set; }
        public int IdDrvGroup { get; set; }
        public string VarName { get; set; }
        public int CfgType { get; set; }
        public int CfgType2 { get; set; }
        public decimal Value { get; set; }
        public decimal Value2 { get; set; }
        public decimal? VmucValue { get; set; }
        public int PostFormula { get; set; }

        /// <summary>
        /// Every member is a value type or a string, so this member-wise copy shares no mutable
        /// state with the source.
        /// </summary>
        public DriverVarRules GetCopy()
        {
            var result = new DriverVarRules
            {
                IdDriver = this.IdDriver,
                IdDrvGroup = this.IdDrvGroup,
                VarName = this.VarName,
                CfgType = this.CfgType,
                CfgType2 = this.CfgType2,
                Value = this.Value,
                Value2 = this.Value2,
                VmucValue = this.VmucValue,
                PostFormula = this.PostFormula
            };

            return result;
        }

        public bool IsEqualTo(DriverVarRules cmp)
        {
            // Every field counts, ids included; VmucValue uses lifted ==, so two nulls are equal,
            // and null never equals a number.
            if (!(this.IdDriver == cmp.IdDriver &&
                this.IdDrvGroup == cmp.IdDrvGroup &&
                this.VarName == cmp.VarName &&
                this.CfgType == cmp.CfgType &&
                this.CfgType2 == cmp.CfgType2 &&
                this.Value == cmp.Value &&
                this.Value2 == cmp.Value2 &&
                this.VmucValue == cmp.VmucValue &&
                this.PostFormula == cmp.PostFormula))
            {
                return false;
            }

            return true;
        }
    }
}
