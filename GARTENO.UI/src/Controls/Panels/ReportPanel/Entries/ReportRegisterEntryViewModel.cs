/*
 * Presents one masked field of a register report entry for display and filtering.
 * FromReportRegisterEntry creates one view model per data item of an entry; all of them share the
 * entry's address and word count, and each has its own mask and description. The constructor
 * derives the read/write text, explanation, function lists and visibility through EntryHelpers.
 * UpdateLiveDataFrom later fills in the live value from a register map keyed by address, and
 * MatchesFilter passes the displayed values to FilterHelper. Setters are private and raise
 * PropertyChanged only when the value actually changes.
 */
using GARTENO.Localization;
using GARTENO.Model.Interfaces.Report;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.FilterGrid;
using GARTENO.UI.Helpers;
using GARTENO.UI.Interfaces.Report;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Entries
{
    public class ReportRegisterEntryViewModel : ViewModelBase, IReportRegisterEntryView, IFilterGridItem
    {
        private string _description;
        private string _readWriteType;
        private string _readWriteExplanation;
        private IEnumerable<int> _modbusReadFunctions;
        private IEnumerable<int> _modbusWriteFunctions;
        private Dictionary<int, Visibility> _modbusFxVisibility;
        private ushort _address;
        private string _liveData;
        private string _liveData_Hex;
        private ushort _dataMask;
        private ushort _numWords;
        private string _entryType;

        /// <summary>
        /// The entry itself is not stored; every display value is derived here once and does not
        /// follow later changes to the entry.
        /// </summary>
        public ReportRegisterEntryViewModel(IReportRegisterEntry entry, ushort dataMask, string description)
        {
            EntryType = "HR/IR";
            ReadWriteType = EntryHelpers.ToReportString(entry.ReadWriteType);
            // The entry's own address is passed in, and ToExplanationString adds 256 to it for the
            // remap text.
            ReadWriteExplanation = EntryHelpers.ToExplanationString(entry, entry.Address);
            ModbusReadFunctions = EntryHelpers.ToModbusReadFunctions(entry);
            ModbusWriteFunctions = EntryHelpers.ToModbusWriteFunctions(entry);
            ModbusFxVisibility = EntryHelpers.ToModbusFxVisibility(entry.ReadWriteType);
            Address = entry.Address;
            NumWords = entry.NumWords;
            DataMask = dataMask;
            Description = description;
        }

        public string Description
        {
            get
            {
                return _description;
            }
            private set
            {
                // The ordinal comparison skips the notification when the text is unchanged,
                // including when both values are null.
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
                // object.Equals on sequences compares references, so only a different instance
                // raises the change; EntryHelpers returns shared static arrays, so entries of the
                // same kind hold the same instance.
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
                if (_address == value)
                {
                    return;
                }

                _address = value;
                // Address_Hex is computed from Address, so its change is announced here too.
                OnPropertyChanged(nameof(Address_Hex));
                OnPropertyChanged(nameof(Address));
            }
        }

        public string Address_Hex
        {
            get
            {
                // Four uppercase hex digits with an H prefix; for example, 300 becomes H012C.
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

        public ushort DataMask
        {
            get
            {
                return _dataMask;
            }
            private set
            {
                if (_dataMask == value)
                {
                    return;
                }

                _dataMask = value;
                // DataMask_Hex is derived from DataMask, so it is notified alongside it.
                OnPropertyChanged(nameof(DataMask_Hex));
                OnPropertyChanged(nameof(DataMask));
            }
        }

        public string DataMask_Hex
        {
            get
            {
                return $"H{DataMask:X04}";
            }
        }

        public ushort NumWords
        {
            get
            {
                return _numWords;
            }
            private set
            {
                if (_numWords == value)
                {
                    return;
                }

                _numWords = value;
                OnPropertyChanged(nameof(NumWords));
            }
        }

        public string EntryType
        {
            get
            {
                return _entryType;
            }
            private set
            {
                if (string.Equals(_entryType, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _entryType = value;
                OnPropertyChanged(nameof(EntryType));
            }
        }

        /// <summary>
        /// Creates one view model per item in entry.Data; for example, a register with three masked
        /// fields gives three rows that share its address.
        /// </summary>
        public static List<ReportRegisterEntryViewModel> FromReportRegisterEntry(IReportRegisterEntry entry)
        {
            return entry.Data.Select(x => new ReportRegisterEntryViewModel(entry, x.DataMask, x.Description)).ToList();
        }

        public void UpdateLiveDataFrom(IDictionary<ushort, ushort> modbusData)
        {
            // When the map is null or lacks the start address, the current live values are left
            // unchanged.
            if (modbusData == null)
            {
                return;
            }

            if (!modbusData.ContainsKey(Address))
            {
                return;
            }

            // The first register forms the high-order part, and each further word up to NumWords
            // is shifted in below it; a NumWords of 0 or 1 reads only the start register.
            int rawData = modbusData[Address];

            for (int i = 1; i < NumWords; ++i)
            {
                rawData <<= 16;
                // Following words use the indexer without a key check, so the map must contain
                // every address from Address to Address + NumWords - 1.
                rawData |= modbusData[(ushort)(Address + i)];
            }

            // The mask keeps only this field's bits; for example, a register value of 0x1234 with
            // mask 0x00F0 gives 0x0030, shown as 48 and H0030.
            rawData = rawData & DataMask;

            LiveData = $"{rawData}";
            LiveData_Hex = $"H{rawData:X04}";
        }

        public bool MatchesFilter(FilterSettings filterSettings)
        {
            // Every shown value is keyed by its property name, with numbers given in both decimal
            // and hex form; LiveData and LiveData_Hex stay null until the first update.
            var dict = new Dictionary<string, string>
            {
                { "EntryType", EntryType },
                { "Address", Address.ToString() },
                { "DataMask", DataMask.ToString() },
                { "Address_Hex", Address_Hex },
                { "DataMask_Hex", DataMask_Hex },
                { "NumWords", NumWords.ToString() },
                { "Description", Description },
                { "LiveData", LiveData },
                { "LiveData_Hex", LiveData_Hex },
            };

            return FilterHelper.MatchesFilter(dict, filterSettings);
        }
    }
}
