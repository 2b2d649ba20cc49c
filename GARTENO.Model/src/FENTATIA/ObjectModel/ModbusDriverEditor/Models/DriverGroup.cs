/*
 * Models a group of driver variables inside a configuration, with the frames, dependency ids and
 * device labels attached to it. Assigning GroupType derives PhaseId, IsMonoPhase and InstrumType,
 * which are read-only from outside and follow the group type. Renaming the group also updates its
 * English device label. GetCopy makes a deep copy with an IdDriverGroup placed above both the root
 * driver's highest group id and the sibling index, copying labels and variables under the new
 * group.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverGroup : DriverTreeNode
    {
        public List<DriverVar> VarList;
        public List<CalculationFrame> FrameLst;
        public List<int> Dependencies { get; set; }
        public List<DriverLabel> DeviceLabels { get; set; }
        private GroupType _groupType;
        private string _name;

        public DriverGroup()
        {
            VarList = new List<DriverVar>();
            FrameLst = new List<CalculationFrame>();
            Dependencies = new List<int>();
            DeviceLabels = new List<DriverLabel>();
        }

        public long IdDriver { get; set; }
        public int IdDriverConfig { get; set; }
        public int IdDriverGroup { get; set; }
        public CategoryType Category { get; set; }
        public InstrumType InstrumType { get; private set; }
        public int PhaseId { get; private set; }
        public GroupType GroupType
        {
            get => _groupType;
            set 
            { 
                // Both helpers take the new value as a parameter rather than reading _groupType,
                // so the old value being still stored while they run does not affect them.
                GroupPhaseIdSet(value);
                InstrumTypeSet(value);
                _groupType = value;
            }
        }

        /// <summary>
        /// True for the input type DIGITAL_IN (GroupType holds no analogue input).
        /// </summary>
        public bool IsDigitalInputGroup
        {
            get
            {
                return GroupType == GroupType.DIGITAL_IN;
            }
        }
        public bool IsMonoPhase { get; private set; }
        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    // Only the label whose Lang equals the lower-cased name of ENGLISH is updated;
                    // if there is none, only the name changes. Assigning the current name again
                    // does nothing.
                    var tmp = DeviceLabels.FirstOrDefault(l => l.Lang == VmucDriverLanguageType.ENGLISH.ToString().ToLower());
                    if (tmp != null)
                        tmp.Desc = _name;
                }
            }
        }
        public bool Enable { get; set; }
        public bool Contributive { get; set; }
        public int WriteFrameRefreshTimer { get; set; }
        public WriteFrameInitMode WriteFrameInitMode { get; set; } 

        public bool isGartenoDigital
        {
            get
            {
                // The cast needs the root node to be a DriverItem; the result is true only for
                // DIGITAL_OUT or DIGITAL_IN groups whose root Source is SD2GARTENO24.
                var root = (DriverItem)GetAncestorRootNode();
                if (root.Source == DriverSource.SD2GARTENO24)
                {
                    if (this.GroupType == GroupType.DIGITAL_OUT || this.GroupType == GroupType.DIGITAL_IN)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// CFGMONODIFF, CFGMONOSAME and FIXED_L1 all map to phase 1; every other type, TRIPHASE
        /// included, is multi-phase with PhaseId 0.
        /// </summary>
        private int GroupPhaseIdSet(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.CFGMONODIFF:
                case GroupType.CFGMONOSAME:
                case GroupType.FIXED_L1:
                    IsMonoPhase = true;
                    return PhaseId = 1;

                case GroupType.FIXED_L2:
                    IsMonoPhase = true;
                    return PhaseId = 2;

                case GroupType.FIXED_L3:
                    IsMonoPhase = true;
                    return PhaseId = 3;

                default:
                    IsMonoPhase = false;
                    return PhaseId = 0;
            }
        }

        private InstrumType InstrumTypeSet(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.CFGMONODIFF:
                case GroupType.CFGMONOSAME:
                case GroupType.FIXED_L1:
                case GroupType.FIXED_L2:
                case GroupType.FIXED_L3:
                    // Mono-phase and TRIPHASE groups both map to IT_ENERGYM.
                    return InstrumType = InstrumType.IT_ENERGYM;
                case GroupType.TRIPHASE:
                    return InstrumType = InstrumType.IT_ENERGYM;
                case GroupType.DC:
                    return InstrumType = InstrumType.IT_ENERGYM_DC;
                case GroupType.INVERTER:
                    return InstrumType = InstrumType.IT_INVERTER;
                case GroupType.GENERIC:
                    return InstrumType = InstrumType.IT_GENERIC;
                case GroupType.DIGITAL_IN:
                    return InstrumType = InstrumType.IT_DIGITAL_IN;
                case GroupType.DIGITAL_OUT:
                    return InstrumType = InstrumType.IT_DIGITAL_OUT;
                case GroupType.ANALOGUE_OUT:
                    return InstrumType = InstrumType.IT_ANALOGUE_OUT;
                default:
                    return InstrumType = InstrumType.UNKNOWN;
            }
        }

        public DriverGroup GetCopy(DriverConfiguration newParent = null)
        {
            DriverConfiguration tempParent;
            long tempIdDriver;
            int tempIdDriverConfig;
            int tempIdDrvGroup = 1;

            if (newParent != null)
            {
                tempParent = newParent;
                tempIdDriver = newParent.IdDriver;
                tempIdDriverConfig = newParent.IdDrvConfig;
                // The id is the larger of one past the root driver's highest group id and one past
                // the sibling index: root maximum 4 and sibling index 6 give max(5, 7) = 7. With
                // no groups under newParent only the root value counts.
                tempIdDrvGroup += ((DriverItem)newParent.GetAncestorRootNode()).GetMaxIdDrvGroup();
                if (newParent.GroupList.Any())
                    tempIdDrvGroup = Math.Max(1 + GetMaxSiblingIndex(newParent.GroupList.ElementAt(0)),
                        tempIdDrvGroup);
            }
            else
            {
                tempParent = (DriverConfiguration)Parent;
                tempIdDriver = IdDriver;
                tempIdDriverConfig = IdDriverConfig;
                tempIdDrvGroup += ((DriverItem)GetAncestorRootNode()).GetMaxIdDrvGroup();
                tempIdDrvGroup = Math.Max(1 + GetMaxSiblingIndex(this),
                        tempIdDrvGroup);
            }

            // Initializer order matters: setting GroupType runs its setter, then the explicit
            // InstrumType, IsMonoPhase and PhaseId assignments overwrite the derived values with
            // this group's. Name is set while DeviceLabels is still the empty list, so no label
            // changes before the copies are added.
            var copied = new DriverGroup()
            {
                Parent = tempParent,
                IdDriver = tempIdDriver,
                IdDriverConfig = tempIdDriverConfig,
                IdDriverGroup = tempIdDrvGroup,
                Enable = Enable,
                Category = Category,
                Contributive = Contributive,
                GroupType = GroupType,
                InstrumType = InstrumType,
                IsMonoPhase = IsMonoPhase,
                Name = Name,
                PhaseId = PhaseId,
                WriteFrameRefreshTimer = WriteFrameRefreshTimer,
                WriteFrameInitMode = WriteFrameInitMode,
            };

            if (DeviceLabels != null)
            {
                copied.DeviceLabels = new List<DriverLabel>();
                foreach (var label in DeviceLabels)
                {
                    copied.DeviceLabels.Add(label.GetCopy());
                }
            }
            if (VarList != null)
            {
                copied.VarList = new List<DriverVar>();
                foreach (var var in VarList)
                {
                    // Each variable copy is tied to the new group both through GetCopy's argument
                    // and through the explicit Parent assignment.
                    var tmp = var.GetCopy(copied);
                    tmp.Parent = copied;
                    copied.VarList.Add(tmp);
                }
            }
            // FrameLst and Dependencies are not copied, so they start empty in the copy.
            return copied;
        }
    }
}
