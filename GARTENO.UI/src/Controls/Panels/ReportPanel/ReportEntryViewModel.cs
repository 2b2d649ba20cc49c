/*
 * Wraps one data item of a Modbus report entry as a bindable row with change notification for each
 * property. The register kind, address and word count come from the entry, while the mask and
 * description come from the data item, so one entry can produce several rows. UpdateLiveDataFrom
 * later reads the current register words from a dictionary keyed by address and fills the LiveData
 * and LiveData_Hex text. The two hex properties are derived, so their change is raised from the
 * setters of the values they depend on.
 */
using GARTENO.Model;
using GARTENO.Model.Modbus.Report;
using GARTENO.UI.Base;
using GARTENO.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.ReportPanel
{
    public class ReportEntryViewModel : ViewModelBase, IReportViewEntry
    {
        IoType _tableType;
        string _entryType;
        ushort _address;
        ushort _numWords;
        ushort _dataMask;
        string _description;
        string _liveDataHex;
        string _liveData;

        public IoType TableType
        {
            get => _tableType;
            set
            {
                // The equality checks in these setters return early, so no change notification is
                // raised when a value is set to what it already holds.
                if (_tableType == value)
                    return;
                SetProperty(ref _tableType, value);
            }
        }

        public string EntryType
        {
            get => _entryType;
            set
            {
                if (string.Equals(_entryType, value))
                    return;
                SetProperty(ref _entryType, value);
            }
        }

        public ushort Address
        {
            get => _address;
            set
            {
                if (_address == value)
                    return;
                SetProperty(ref _address, value);
                // Address_Hex has no field of its own, so bindings to it are refreshed by hand
                // whenever Address changes.
                OnPropertyChanged(nameof(Address_Hex));
            }
        }

        public ushort NumWords
        {
            get => _numWords;
            set
            {
                if (_numWords == value)
                    return;
                SetProperty(ref _numWords, value);
            }
        }

        public ushort DataMask
        {
            get => _dataMask;
            set
            {
                if (_dataMask == value)
                    return;
                SetProperty(ref _dataMask, value);
                OnPropertyChanged(nameof(DataMask_Hex));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value))
                    return;
                SetProperty(ref _description, value);
            }
        }

        public string DataMask_Hex
        {
            // The X04 format pads to at least four hex digits; for example a mask of 255 gives
            // "H00FF".
            get => $"H{DataMask:X04}";
        }

        public string Address_Hex
        {
            get => $"H{Address:X04}";
        }

        public string LiveData_Hex
        {
            get => _liveDataHex;
            protected set
            {
                if (string.Equals(_liveDataHex, value))
                    return;
                SetProperty(ref _liveDataHex, value);
            }
        }

        public string LiveData
        {
            get => _liveData;
            protected set
            {
                if (string.Equals(_liveData, value))
                    return;
                SetProperty(ref _liveData, value);
            }
        }

        /// <summary>
        /// Nothing happens when the dictionary is null or has no word at Address. Only the first
        /// address is checked, so the dictionary must also hold every following word up to Address
        /// + NumWords - 1.
        /// </summary>
        public void UpdateLiveDataFrom(IDictionary<ushort, ushort> modbusData)
        {
            if (modbusData == null)
                return;
            if (!modbusData.ContainsKey(Address))
                return;

            int data = modbusData[Address];
            // Each later word is shifted in below the earlier ones, so the word at Address ends up
            // most significant. Example: NumWords 2 with words 0x0001 and 0x0002 gives 0x00010002.
            // With NumWords 0 or 1 the loop does not run and only one word is used.
            for (int i = 1; i < NumWords; i++)
            {
                data <<= 16;
                data |= modbusData[(ushort)(Address + i)];
            }

            // DataMask is a ushort, so the mask keeps at most the low 16 bits. In the example
            // above, a mask of 0xFFFF leaves 0x0002, which shows as "2" and "H0002".
            data &= DataMask;
            LiveData = $"{data}";
            LiveData_Hex = $"H{data:X04}";
        }

        public ReportEntryViewModel(ReportEntry entry, ushort dataMask, string description)
        {
            TableType = entry.TableType;
            // Any entry type other than HoldingRegister is shown as "IR".
            EntryType = entry.EntryType == ReportEntry.EntryTypes.HoldingRegister ? "HR" : "IR";
            Address = entry.Address;
            NumWords = entry.NumWords;
            DataMask = dataMask;
            Description = description;
        }

        ///--- STATIC METHODS ---///
        public static List<ReportEntryViewModel> FromReportEntry(ReportEntry entry)
        {
            // Creates one row per item in entry.Data, each sharing the entry's type, address and
            // word count; an entry with no data items gives an empty list.
            return entry.Data.Select(data => new ReportEntryViewModel(entry, data.DataMask, data.Description)).ToList();
        }
    }
}
