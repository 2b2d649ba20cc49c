/*
 * Holds one variable placed in a calculation frame: its address, length in words, weight and the
 * system it belongs to. Assigning Name also sorts the variable into a family by name prefix, and
 * that family decides whether SetPhaseName rewrites the name for another phase. The comparison
 * methods return -1, 0 or 1 for ordering by weight or, at equal addresses, by whether a clone
 * source is recorded.
 */
using System;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class CalculatedFrameVariable
    {
        /// <summary>
        /// Setting Name always recomputes VarFamily, so the family follows the name; a null name
        /// makes the prefix checks throw a NullReferenceException.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                SetVariableFamily();
            }
        }

        public int Address { get; set; }
        public int LengthInWord { get; set; }
        public float Weight { get; set; }
        public SystemApplicationType System { get; set; }
        public string ClonedFromName { get; set; }
        private string _name;
        public int PhaseId { get; set; }
        public int IdDriverGroup { get; set; }
        /// <summary>
        /// No separator is inserted: name "V1" at address 40 gives "V140".
        /// </summary>
        public override string ToString()
        {
            return Name + Address.ToString();
        }

        public VariableFamilyEnum VarFamily { get; private set; }

        /// <summary>
        /// Only Electric names change, and every '1' in the name is replaced, e.g. "V1N" with phase
        /// '3' gives "V3N".
        /// </summary>
        public string SetPhaseName(char phaseId)
        {
            if (VarFamily == VariableFamilyEnum.Electric)
            {
                return Name.Replace('1', phaseId);
            }
            else
            {
                return Name;
            }
        }

        public int CompareWeightWith(CalculatedFrameVariable ComparisonObj)
        {
            if (Weight < ComparisonObj.Weight)
            {
                return -1;
            }
            else if (Weight == ComparisonObj.Weight)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The result is nonzero only at equal addresses, where an empty ClonedFromName sorts
        /// first. A null ClonedFromName does not equal string.Empty, so it counts as non-empty.
        /// </summary>
        public int CompareClonedFromName(CalculatedFrameVariable ComparisonObj)
        {
            if (this.Address == ComparisonObj.Address)
            {
                if (this.ClonedFromName == string.Empty && ComparisonObj.ClonedFromName != string.Empty)
                    return -1;
                if (!(this.ClonedFromName == string.Empty) && ComparisonObj.ClonedFromName == string.Empty)
                    return 1;
            }
            return 0;
        }

        public void CopyFrom(CalculatedFrameVariable ObjToCop)
        {
            // Name goes through its setter, so VarFamily is recomputed from the copied name.
            Name = ObjToCop.Name;
            Address = ObjToCop.Address;
            LengthInWord = ObjToCop.LengthInWord;
            Weight = ObjToCop.Weight;
            System = ObjToCop.System;
            ClonedFromName = ObjToCop.ClonedFromName;
            IdDriverGroup = ObjToCop.IdDriverGroup;
            
        }

        /// <summary>
        /// The prefix checks are case-sensitive and tried in this order; a name matching none of
        /// them, an empty one included, is classed as Electric.
        /// </summary>
        private void SetVariableFamily()
        {
            if (Name.StartsWith("genvar"))
                VarFamily = VariableFamilyEnum.Generic;
            else if (Name.StartsWith("ctrlvar"))
                VarFamily = VariableFamilyEnum.Control;
            else if (Name.StartsWith("infovar"))
                VarFamily = VariableFamilyEnum.Info;
            else if (Name.StartsWith("digitvar"))
                VarFamily = VariableFamilyEnum.Digital;
            else if (Name.StartsWith("multivar"))
                VarFamily = VariableFamilyEnum.MultiState;
            else
                VarFamily = VariableFamilyEnum.Electric;
        }
    }
}
