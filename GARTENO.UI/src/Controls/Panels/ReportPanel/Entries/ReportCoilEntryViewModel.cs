/*
 * Holds the display state of one coil row in the report grid. The constructor derives the access
 * text, explanation, function lists and visibility map from the model entry through EntryHelpers,
 * then copies its address and description. Every property has a private setter that raises a
 * change notification only when the value really differs. Live values come in later through
 * UpdateLiveDataFrom, which looks up this row's Address in a register dictionary. MatchesFilter
 * exposes the shown strings to the grid filter.
 */
using GARTENO.Model.Interfaces.Report;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.FilterGrid;
using GARTENO.UI.Helpers;
using GARTENO.UI.Interfaces.Report;
using System.Collections.Generic;
using System.Windows;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Entries
{
    /// <summary>
    /// Grid row for one coil, filled once from the model entry; only the live data values change
    /// later.
    /// </summary>
    public class ReportCoilEntryViewModel : ViewModelBase, IReportCoilEntryView, IFilterGridItem
    {
        private string _description;
        private string _readWriteType;
        private string _readWriteExplanation;
        private IEnumerable<int> _modbusReadFunctions;
        private IEnumerable<int> _modbusWriteFunctions;
        /// <summary>
        /// Receives one of the static maps from EntryHelpers, which all rows share, so altering its
        /// contents would affect every row at once.
        /// </summary>
        private Dictionary<int, Visibility> _modbusFxVisibility;
        private ushort _address;
        private string _liveData;
        private string _liveData_Hex;

        public ReportCoilEntryViewModel(IReportCoilEntry entry)
        {
            // For example, a ReadWrite entry with WritePartiallyAllowed set gives "RW-", while a
            // ReadWrite entry with WriteNotAllowed set gives "RO".
            ReadWriteType = EntryHelpers.ToReportString(entry.ReadWriteType);
            // The explanation is built from the entry address, which gets shifted by 256 inside
            // the helper.
            ReadWriteExplanation = EntryHelpers.ToExplanationString(entry, entry.Address);
            // Depends only on the flags, so rows with the same flags get the same dictionary
            // instance.
            ModbusFxVisibility = EntryHelpers.ToModbusFxVisibility(entry.ReadWriteType);
            // For a coil entry these are the shared arrays { 2 } and { 1, 5, 15 }, never null,
            // because the helper checks the coil interface first.
            ModbusReadFunctions = EntryHelpers.ToModbusReadFunctions(entry);
            ModbusWriteFunctions = EntryHelpers.ToModbusWriteFunctions(entry);
            // Set after the explanation is built, so the explanation does not read this property
            // but the entry's own address.
            Address = entry.Address;
            Description = entry.Description;
        }

        public string Description
        {
            get
            {
                return _description;
            }
            private set
            {
                // Ordinal comparison, and two nulls count as equal, so setting the same text again
                // raises nothing.
                if (string.Equals(_description, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string ReadWriteType
        {
            get
            {
                return _readWriteType;
            }
            private set
            {
                if (string.Equals(_readWriteType, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _readWriteType = value;
                OnPropertyChanged(nameof(ReadWriteType));
            }
        }

        public string ReadWriteExplanation
        {
            get
            {
                return _readWriteExplanation;
            }
            private set
            {
                if (string.Equals(_readWriteExplanation, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _readWriteExplanation = value;
                OnPropertyChanged(nameof(ReadWriteExplanation));
            }
        }

        public IEnumerable<int> ModbusReadFunctions
        {
            get
            {
                return _modbusReadFunctions;
            }
            private set
            {
                // Reference comparison; the helper returns shared arrays, so an equal reference
                // means the same list.
                if (object.Equals(_modbusReadFunctions, value))
                {
                    return;
                }

                _modbusReadFunctions = value;
                OnPropertyChanged(nameof(ModbusReadFunctions));
            }
        }

        public IEnumerable<int> ModbusWriteFunctions
        {
            get
            {
                return _modbusWriteFunctions;
            }
            private set
            {
                // Matches only the same reference, so a different array with the same codes would
                // still raise a change.
                if (object.Equals(_modbusWriteFunctions, value))
                {
                    return;
                }

                _modbusWriteFunctions = value;
                OnPropertyChanged(nameof(ModbusWriteFunctions));
            }
        }

        public Dictionary<int, Visibility> ModbusFxVisibility
        {
            get
            {
                return _modbusFxVisibility;
            }
            private set
            {
                // Dictionary equality is by reference here, not by its keys and values.
                if (object.Equals(_modbusFxVisibility, value))
                {
                    return;
                }

                _modbusFxVisibility = value;
                OnPropertyChanged(nameof(ModbusFxVisibility));
            }
        }

        public ushort Address
        {
            get
            {
                return _address;
            }
            private set
            {
                // The field starts at 0, so an entry with address 0 raises no notification when
                // set in the constructor.
                if (_address == value)
                {
                    return;
                }

                _address = value;
                // Address_Hex is derived from Address, so its change has to be raised along with
                // it.
                OnPropertyChanged(nameof(Address_Hex));
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// Read-only and computed each time, so it never holds a stale value; bindings learn of
        /// changes only through the Address setter.
        /// </summary>
        public string Address_Hex
        {
            get
            {
                // Four hex digits with an H prefix, for example 26 becomes H001A.
                return $"H{Address:X04}";
            }
        }

        public string LiveData
        {
            get
            {
                return _liveData;
            }
            private set
            {
                if (string.Equals(_liveData, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _liveData = value;
                OnPropertyChanged(nameof(LiveData));
            }
        }

        public string LiveData_Hex
        {
            get
            {
                return _liveData_Hex;
            }
            private set
            {
                if (string.Equals(_liveData_Hex, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _liveData_Hex = value;
                OnPropertyChanged(nameof(LiveData_Hex));
            }
        }

        /// <summary>
        /// Does nothing beyond the constructor.
        /// </summary>
        public static ReportCoilEntryViewModel FromReportCoilEntry(IReportCoilEntry entry)
        {
            return new ReportCoilEntryViewModel(entry);
        }

        /// <summary>
        /// Leaves the old values in place when the data is null or has no value for this address.
        /// </summary>
        public void UpdateLiveDataFrom(IDictionary<ushort, ushort> modbusData)
        {
            // Null data is ignored instead of clearing the current values.
            if (modbusData == null)
            {
                return;
            }

            // Lookup uses this row's own unshifted address, not the address shifted by 256 for the
            // explanation.
            if (!modbusData.ContainsKey(Address))
            {
                return;
            }

            // The coil value is shown as it comes, without any mask; for example 1 becomes "1" and
            // "H0001".
            int rawData = modbusData[Address];

            // The ushort value is widened to int, so the largest value 65535 shows as "65535" and
            // "HFFFF"; four hex digits cover every possible value.
            LiveData = $"{rawData}";
            LiveData_Hex = $"H{rawData:X04}";
        }

        /// <summary>
        /// Filters on the displayed strings; LiveData is null until the first update.
        /// </summary>
        public bool MatchesFilter(FilterSettings filterSettings)
        {
            // The keys are the property names; Description and LiveData can be null here and are
            // passed on as they are.
            var dict = new Dictionary<string, string>
            {
                { "Address", Address.ToString() },
                { "Address_Hex", Address_Hex },
                { "Description", Description },
                { "LiveData", LiveData },
                { "LiveData_Hex", LiveData_Hex },
            };

            // The decision whether the row matches is left to FilterHelper, which gets only these
            // five strings.
            return FilterHelper.MatchesFilter(dict, filterSettings);
        }
    }
}
