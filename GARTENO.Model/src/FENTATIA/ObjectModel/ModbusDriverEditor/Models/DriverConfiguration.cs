/*
 * Represents one configuration of a driver, holding its groups, trends and super frames. GetCopy
 * builds a copy with a new IdDrvConfig, then copies each group and trend so their parents and ids
 * point at the new configuration.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class DriverConfiguration : DriverTreeNode
    {
        public List<DriverGroup> GroupList;
        public List<DriverTrend> TrendList;
        public List<CalculationFrame> SuperFrameLst;

        public DriverConfiguration()
        {
            GroupList = new List<DriverGroup>();
            TrendList = new List<DriverTrend>();
            SuperFrameLst = new List<CalculationFrame>();
        }

        public long IdDriver { get; set; }
        public int IdDrvConfig { get; set; }
        public string Name { get; set; }
        public int GroupNumber { get; set; }


        public DriverConfiguration GetCopy(DriverItem newParent = null)
        {
            DriverItem tempParent;
            long tempIdDriver;
            var tempIdDrvConfig = 1;
            // With a new parent, the id is one more than GetMaxSiblingIndex gives for that
            // parent's first configuration, and stays 1 if it has none. Without one, the copy
            // keeps the current Parent, whose cast throws if it is another node type, and the
            // index is taken from this node.
            if (newParent != null)
            {
                tempParent = newParent;
                tempIdDriver = newParent.IdDriver;
                if (newParent.ConfigurationList.Any())
                    tempIdDrvConfig += GetMaxSiblingIndex(newParent.ConfigurationList.ElementAt(0));
            }
            else
            {
                tempParent = (DriverItem)this.Parent;
                tempIdDriver = IdDriver;
                tempIdDrvConfig += GetMaxSiblingIndex(this);
            }

            var copied = new DriverConfiguration()
            {
                Parent = tempParent,
                IdDriver = tempIdDriver,
                IdDrvConfig = tempIdDrvConfig,
                Name = Name,
                GroupNumber = GroupNumber
            };

            // The copy is not added to its parent's ConfigurationList here, and its SuperFrameLst
            // stays the empty list from the constructor.
            if (GroupList != null)
            {
                copied.GroupList = new List<DriverGroup>();
                foreach (var group in GroupList)
                {
                    // DriverGroup.GetCopy reads IdDriver and IdDrvConfig from copied, so the copy
                    // must be fully built before its groups are copied.
                    var tmp = group.GetCopy(copied);
                    copied.GroupList.Add(tmp);
                }
            }
            if (TrendList != null)
            {
                copied.TrendList = new List<DriverTrend>();
                foreach (var trend in TrendList)
                {
                    var tmp = trend.GetCopy(copied, this);
                    tmp.Parent = copied;
                    copied.TrendList.Add(tmp);
                }
            }
            return copied;
        }


    }

}
