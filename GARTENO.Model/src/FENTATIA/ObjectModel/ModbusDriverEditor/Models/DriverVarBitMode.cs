/*
 * Holds a variable's bit-mode switch and its rows, with a deep copy and an equality check that
 * ignores row order. GetCopy is what DriverVar.GetCopy uses for its BitMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverVarBitMode
    {
        public bool IsBitMode { get; set; }

        public List<DriverVarBitModeRow> Rows { get; set; }

        public DriverVarBitMode()
        {
            Rows = new List<DriverVarBitModeRow>();
        }

        public DriverVarBitMode GetCopy()
        {
            var rows = new List<DriverVarBitModeRow>();

            // Each row is copied, so edits to the copy's rows leave the source untouched.
            foreach (var txtr in Rows)
            {
                rows.Add(txtr.GetCopy());
            }

            return new DriverVarBitMode
            {
                IsBitMode = IsBitMode,
                Rows = rows
            };
        }

        public bool IsEqualTo(DriverVarBitMode cmp)
        {
            if (IsBitMode == cmp.IsBitMode)
            {
                // The row counts must match, then every row here must equal some row in cmp under
                // DriverVarBitModeRow.IsEqualTo, in any order, e.g. [A, B] equals [B, A];
                // different IsBitMode values return false at once.
                if (Rows.Count != cmp.Rows.Count)
                {
                    return false;
                }

                foreach (var txtr in Rows)
                {
                    bool foundRow = false;
                    foreach (var btr in cmp.Rows)
                    {
                        if (txtr.IsEqualTo(btr))
                        {
                            foundRow = true;
                            break;
                        }
                    }

                    if (!foundRow)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
