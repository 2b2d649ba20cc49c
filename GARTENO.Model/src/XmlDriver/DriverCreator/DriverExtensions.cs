/*
 * Extension methods that build a driver configuration by appending typed groups to a
 * DriverConfiguration and variables to a DriverGroup, and that count named variables against fixed
 * limits. Each group helper only chooses a GroupType and then calls AddDriverGroup. AddDriverGroup
 * creates the group list on demand and keeps GroupNumber equal to the list count.
 * RemoveInvalidGroups drops groups left without variables and resets GroupNumber the same way.
 */
namespace GARTENO.Model.XmlDriver.DriverCreator
{
    using System.Collections.Generic;
    using System.Linq;
    using Configuration;

    using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
    using FENTATIA.ObjectModel.ModbusDriverEditor.Models;

    static class DriverExtensions
    {
        #region Configuration Extensions

        /// <summary>
        /// Returns null and adds nothing when config or groupName is null; otherwise appends the
        /// new group and returns it so the caller can fill it.
        /// </summary>
        public static DriverGroup AddDriverGroup(this DriverConfiguration config, string groupName, GroupType groupType = GroupType.TRIPHASE, CategoryType categoryType = CategoryType.METER)
        {
            if (config == null || groupName == null)
            {
                return null;
            }

            if (config.GroupList == null)
            {
                config.GroupList = new List<DriverGroup>();
            }

            // Both ids come from the list size before adding, so with two groups present the new
            // one gets IdDriverGroup 3 and IdDriver 3. The Name is truncated, but the device label
            // keeps the full groupName.
            var group = new DriverGroup
            {
                IdDriverGroup = config.GroupList.Count + 1,
                IdDriverConfig = config.IdDrvConfig,
                IdDriver = config.GroupList.Count + 1,

                Name = groupName.TruncateForVmuc(),

                DeviceLabels =
                {
                    new DriverLabel { Desc = groupName }
                },

                GroupType = groupType,
                Category = categoryType,

                Contributive = true,
                Enable = true
            };

            config.GroupList.Add(group);
            // GroupNumber mirrors the list count and must be refreshed after every change to
            // GroupList.
            config.GroupNumber = config.GroupList.Count;

            return group;
        }

        public static DriverGroup AddEm24DriverGroup(this DriverConfiguration config, string groupName)
        {
            return config.AddDriverGroup(groupName);
        }

        public static DriverGroup AddFormulaDriverGroup(this DriverConfiguration config, string groupName, IoType formulaIoType)
        {
            // An Input formula becomes a GENERIC group; any other IoType becomes ANALOGUE_OUT.
            var groupType = formulaIoType == IoType.Input
                                ? GroupType.GENERIC
                                : GroupType.ANALOGUE_OUT;

            return config.AddDriverGroup(groupName, groupType);
        }

        /// <summary>
        /// Word groups use the same group types as formula groups.
        /// </summary>
        public static DriverGroup AddDigitalWordsGroup(this DriverConfiguration config, string groupName, IoType wordIoType)
        {
            var groupType = wordIoType == IoType.Input
                                ? GroupType.GENERIC
                                : GroupType.ANALOGUE_OUT;

            return config.AddDriverGroup(groupName, groupType);
        }

        public static DriverGroup AddDigitalBitsGroup(this DriverConfiguration config, string groupName, IoType bitIoType)
        {
            // Bits map onto the digital group types: Input gives DIGITAL_IN, and anything else
            // gives DIGITAL_OUT.
            var groupType = bitIoType == IoType.Input
                                ? GroupType.DIGITAL_IN
                                : GroupType.DIGITAL_OUT;

            return config.AddDriverGroup(groupName, groupType);
        }

        public static void RemoveInvalidGroups(this DriverConfiguration config)
        {
            var old_groups = config.GroupList;

            // A fresh list is filled while the old one is iterated. Kept groups stay in their
            // original order and keep their existing ids.
            config.GroupList = new List<DriverGroup>();

            foreach (var group in old_groups)
            {
                // Null groups, and groups whose VarList is null or empty, are dropped.
                if (group?.VarList == null || group.VarList.Count() == 0)
                {
                    continue;
                }

                config.GroupList.Add(group);
            }

            config.GroupNumber = config.GroupList.Count;
        }

        #endregion


        #region Group Extensions

        public static int NumGenericVars(this DriverGroup group)
        {
            if (group?.VarList == null)
            {
                return 0;
            }

            // Generic variables are recognised only by the case-sensitive name prefix genvar, so
            // the count is right only if every such variable is named that way.
            return group.VarList.Where(x => x.Name.StartsWith("genvar")).Count();
        }

        public static bool HasReachedMaxNumGenericVars(this DriverGroup group)
        {
            return (group.NumGenericVars() >= Consts.MaxGenericVariables);
        }

        public static int NumDigitalVars(this DriverGroup group)
        {
            if (group?.VarList == null)
            {
                return 0;
            }

            return group.VarList.Where(x => x.Name.StartsWith("digitvar"))
                                .Count();
        }

        public static string NextDigitalVarName(this DriverGroup group)
        {
            // The number follows the current count: a group with two digitvar variables yields
            // digitvar3.
            return "digitvar" + (group.NumDigitalVars() + 1);
        }

        public static bool HasReachedMaxNumDigitalVars(this DriverGroup group)
        {
            return (group.NumDigitalVars() >= Consts.MaxDigitalVariables);
        }

        /// <summary>
        /// Does nothing if either argument is null. Otherwise it appends, creating VarList on first
        /// use, and does not check for duplicates or for the digital and generic limits.
        /// </summary>
        public static void AddDriverVar(this DriverGroup group, DriverVar driverVar)
        {
            if (group == null || driverVar == null)
            {
                return;
            }

            if (group.VarList == null)
            {
                group.VarList = new List<DriverVar>();
            }

            group.VarList.Add(driverVar);
        }

        #endregion
    }
}
