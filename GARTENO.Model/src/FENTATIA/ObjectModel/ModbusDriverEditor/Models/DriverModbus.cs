/*
 * Holds the in-memory model of a Modbus driver as a tree. A DriverItem root owns configurations,
 * their groups and trends hang below them, and group and trend variables sit at the bottom.
 * DriverTreeNode supplies the shared Parent link and the navigation helpers that walk it: node
 * family, ancestor lookup, first child and nearest neighbour. Copying runs top-down.
 * DriverItem.GetCopy builds a new root and then asks each configuration, address and options
 * object to copy itself against that root. DriverTrend.GetCopy allocates a fresh trend ID from the
 * whole driver and remaps group IDs when a trend moves between configurations. Setting Name
 * regenerates the image file names, and setting Protocol derives PortType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
using FENTATIA.ObjectModel.ModbusDriverEditor.Extensions;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    /// <summary>
    /// Root of the driver tree: GetNodeFamily reports Root for it, and every ancestor walk stops
    /// here.
    /// </summary>
    public class DriverItem: DriverTreeNode
    {
        /// <summary>
        /// Public field, created empty by the constructor; GetMaxSiblingIndex and GetFirstChild
        /// call Any() on it without a null check, so it has to stay non-null.
        /// </summary>
        public List<DriverConfiguration> ConfigurationList;

        string _name;

        public long IdDriver { get; set; }
        /// <summary>
        /// Every assignment rebuilds ImageSmallName and ImageBigName; a null value throws from
        /// ToLower inside GenerateImageNames.
        /// </summary>
        public string Name { get { return _name; }
            set { _name = value; GenerateImageNames(); } }
        public string Brand { get; set; }
        public string Version { get; set; }
        public IdTypeLabelEnum IdTypeLabel { get; set; }
        public PORT_TYPE PortType { get; set; }
        public ADDRESS_TYPE AddressType { get; set; } = ADDRESS_TYPE.WORD;
        public SLAVE_ADDR_TYPE SlaveAddressType { get; set; }
        public string TCPaddress { get; set; }
        /// <summary>
        /// 502 is the standard Modbus TCP port, used until something else is assigned.
        /// </summary>
        public int TCPport { get; set; } = 502;
        /// <summary>
        /// The private setter means only code in this class, such as GetCopy, can change it after
        /// construction.
        /// </summary>
        public int InstrumType { get; private set; } = -1;
        public StatusCodeEnum DriverStatus { get; set; }
        public int DriverDate { get; set; }
        public bool IsLocked { get; set; }
        public string CodeAddress { get; set; }
        public int HiddenStatus { get; set; }
        public string ImageSmallName { get; set; }
        public string ImageBigName { get; set; }
        public string Notes { get; set; } = "";
        public string ExtraOption1 { get; set; } = "";
        public string ExtraOption2 { get; set; } = "";

        PROTOCOL_TYPE _protocol;

        public DriverOptions DriverOpt { get; set; }
        public List<DriverAddress> DriverAddessList { get; set; }

        /// <summary>
        /// The setter derives PortType from the protocol; for values other than Modbus TCP or RTU,
        /// PortType keeps whatever it held before.
        /// </summary>
        public PROTOCOL_TYPE Protocol {
            get { return _protocol; }
            set
            {
                _protocol = value;
                SetPortType();
            }
        }


        public int InstrumCode { get; set; }
        public int ErrSkipThres { get; set; } = 3;
        public int ErrSkipCount { get; set; } = 5;

        public int Autoscan { get; set; }
        public int ConfigsNum { get; set; }
        public int DataMaxSize { get; set; } = 10;

        public DriverItem()
        {
            ConfigurationList = new List<DriverConfiguration>();
        }

        public string BaudRate { get; set; }

        public string DataBits { get; set; }

        public string Parity { get; set; }

        public string StopBit { get; set; }

        public bool UseFrameOptimization { get; set; }

        public DriverSource Source { get; set; }

        /// <summary>
        /// Unlisted sources count as having frames, like IXRITOR.
        /// </summary>
        public bool DriverSourceWithoutFrames
        {
            get
            {
                switch (Source)
                {
                    case DriverSource.IXRITOR:
                        return false;
                    case DriverSource.UCS:
                    case DriverSource.SD2GARTENO24:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any text other than the UCS or SD2GARTENO24 names, including null, maps to IXRITOR.
        /// </summary>
        public static DriverSource GetDriverSource(string sourceText)
        {
            // Matching is exact and case-sensitive against the enum names, so "ucs" or " UCS"
            // falls through to IXRITOR.
            if (sourceText == DriverSource.UCS.ToString())
            {
                return DriverSource.UCS;
            }
            else if (sourceText == DriverSource.SD2GARTENO24.ToString())
            {
                return DriverSource.SD2GARTENO24;
            }
            else
            {
                return DriverSource.IXRITOR;
            }
        }

        /// <summary>
        /// With ixritorAsNull, the IXRITOR source is written as the literal text "NULL".
        /// </summary>
        public string GetDriverSourceText(bool ixritorAsNull = false)
        {
            // Any Source other than UCS or SD2GARTENO24 is written as the IXRITOR name or as
            // "NULL". Both texts read back through GetDriverSource as IXRITOR, so the three values
            // survive a write-then-read round trip either way.
            if (Source == DriverSource.UCS)
            {
                return DriverSource.UCS.ToString();
            }
            else if (Source == DriverSource.SD2GARTENO24)
            {
                return DriverSource.SD2GARTENO24.ToString();
            }
            else if (ixritorAsNull == false)
            {
                return DriverSource.IXRITOR.ToString();
            }
            else
            {
                return "NULL";
            }
        }

        public void GenerateImageNames()
        {
            var chars = new[] { '#', ';', '&', '.', '\'', '\'', ',', '\'', '/', ':', '!', '?',
                                '*', '$', '{', '}', '[', ']', '(', ')', '@', '>', '<', '|',
                                ' ', '+', '=', '%', '~', '^' };
            // Lowercases the name, splits it on every listed character and joins the pieces with
            // nothing between them, which deletes those characters. For example, "Power Meter
            // (v2.1)" splits into power, meter, v2 and 1, giving powermeterv21_1.png and
            // powermeterv21_2.png.
            var tokens = _name.ToLower().Split(chars, StringSplitOptions.RemoveEmptyEntries);
            string flatName = String.Join("", tokens);
            ImageSmallName = flatName + "_1.png";
            ImageBigName = flatName + "_2.png";
        }


        /// <summary>
        /// Scans the groups of every configuration, not just one, so the result is the highest
        /// group ID in the whole driver; with no configurations or no groups it returns 0.
        /// </summary>
        public int GetMaxIdDrvGroup()
        {
            int maxIdDrvGroup = 0;

            foreach (DriverConfiguration cfg in ConfigurationList)
            {
                foreach (DriverGroup grp in cfg.GroupList)
                {
                    if (maxIdDrvGroup < grp.IdDriverGroup)
                    {
                        maxIdDrvGroup = grp.IdDriverGroup;
                    }
                }
            }

            return maxIdDrvGroup;
        }

        /// <summary>
        /// Highest trend ID across all configurations, or 0 when there are none.
        /// DriverTrend.GetCopy adds 1 to it so that a copied trend gets an ID unused anywhere in
        /// the driver.
        /// </summary>
        public int GetMaxIdDrvTrend()
        {
            int maxIdDrvTrend = 0;

            foreach (DriverConfiguration cfg in ConfigurationList)
            {
                foreach (DriverTrend trn in cfg.TrendList)
                {
                    if (maxIdDrvTrend < trn.IdDrvTrend)
                    {
                        maxIdDrvTrend = trn.IdDrvTrend;
                    }
                }
            }

            return maxIdDrvTrend;
        }

        /// <summary>
        /// Copies the root with a new ID and no parent, then rebuilds the child collections so that
        /// each child copy is created with the new root passed in as its parent.
        /// </summary>
        public DriverItem GetCopy(long newIdDriver)
        {
            // Initializers run in the written order. Name regenerates the image names, but the
            // explicit ImageSmallName and ImageBigName copies come later and win. Likewise
            // Protocol comes after PortType, so for TCP or RTU the derived port type replaces the
            // copied one.
            DriverItem copy = new DriverItem
            {
                Parent = null,
                IdDriver = newIdDriver,
                Name = this.Name,
                Brand = this.Brand,
                Version = this.Version,
                IdTypeLabel = this.IdTypeLabel,
                PortType = this.PortType,
                SlaveAddressType = this.SlaveAddressType,
                AddressType = this.AddressType,
                TCPaddress = this.TCPaddress,
                TCPport = this.TCPport,
                InstrumType = this.InstrumType,
                DriverStatus = this.DriverStatus,
                DriverDate = this.DriverDate,
                IsLocked = this.IsLocked,
                CodeAddress = this.CodeAddress,
                HiddenStatus = this.HiddenStatus,
                ImageSmallName = this.ImageSmallName,
                ImageBigName = this.ImageBigName,
                Protocol = this.Protocol,
                InstrumCode = this.InstrumCode,
                Notes = this.Notes,
                ExtraOption1 = this.ExtraOption1,
                ExtraOption2 = this.ExtraOption2,
                Autoscan = this.Autoscan,
                ErrSkipThres = this.ErrSkipThres,
                ErrSkipCount = this.ErrSkipCount,
                DataMaxSize = this.DataMaxSize,
                ConfigsNum = this.ConfigsNum,
                BaudRate = this.BaudRate,
                DataBits = this.DataBits,
                Parity = this.Parity,
                StopBit = this.StopBit,
                UseFrameOptimization = this.UseFrameOptimization,
                Source = this.Source
            };

            // The constructor already gave the copy an empty list; this replaces it only when the
            // source has one, so a null source list leaves the copy with an empty list.
            if (this.ConfigurationList != null)
            {
                copy.ConfigurationList = new List<DriverConfiguration>();
                foreach (DriverConfiguration srcCfg in this.ConfigurationList)
                {
                    DriverConfiguration newCfg = srcCfg.GetCopy(copy);
                    copy.ConfigurationList.Add(newCfg);
                }
            }            

            // DriverAddessList has no default, so when the source's list is null the copy's stays
            // null too.
            if (this.DriverAddessList != null)
            {
                copy.DriverAddessList = new List<DriverAddress>();
                foreach (DriverAddress srcDrvAdd in this.DriverAddessList)
                {
                    DriverAddress newDriverAddress = srcDrvAdd.GetCopy(copy);
                    copy.DriverAddessList.Add(newDriverAddress);
                }
            }

            if (this.DriverOpt != null)
            {
                // Passing the copy makes the options take their IdDriver from newIdDriver instead
                // of the source driver.
                copy.DriverOpt = this.DriverOpt.GetCopy(copy);
            }

            return copy;
        }

        /// <summary>
        /// Only Modbus TCP and RTU map to a port type; for any other protocol PortType is left
        /// untouched.
        /// </summary>
        private void SetPortType()
        {
            if (_protocol == PROTOCOL_TYPE.MODBUS_TCP)
            {
                PortType = PORT_TYPE.ETHERNET;
            }
            else if (_protocol == PROTOCOL_TYPE.MODBUS_RTU)
            {
                PortType = PORT_TYPE.RS485;
            }          
        }
    }

    /// <summary>
    /// One localized text for a numeric value, with the language stored as text in Lang.
    /// </summary>
    public class DriverLabel
    {
        public const string DefaultLanguage = "english";

        /// <summary>
        /// Starts equal to DefaultLanguage, so a label created without a language counts as
        /// English.
        /// </summary>
        public string Lang { get; set; } = "english";
        public string Desc { get; set; }
        public int Value { get; set; }
        /// <summary>
        /// Compares Lang against each enum value's GetDescription() text one by one and returns the
        /// first exact match. Text that matches nothing, including null, yields ENGLISH.
        /// </summary>
        public FentatiaDriverLanguageType LangType
        {
            get
            {
                var languages = Enum.GetValues(typeof(FentatiaDriverLanguageType));
                foreach (FentatiaDriverLanguageType langType in languages)
                {
                    if (langType.GetDescription() == Lang)
                    {
                        return langType;
                    }
                }
                return FentatiaDriverLanguageType.ENGLISH;
            }
        }

        public DriverLabel GetCopy()
        {
            return new DriverLabel
            {
                Lang = this.Lang,
                Desc = this.Desc,
                Value = this.Value
            };
        }

        /// <summary>
        /// Value comparison over Lang, Desc and Value with ordinal string equality; a null cmp
        /// throws on the first property access.
        /// </summary>
        public bool IsEqualTo(DriverLabel cmp)
        {
            if (Lang != cmp.Lang ||
                Desc != cmp.Desc ||
                Value != cmp.Value)
            {
                return false;
            }
            return true;
        }
    }

    public class DriverOptions
    {
        public long IdDriver { get; set; }
        public int InterframeTime { get; set; } = Consts.INTERFRAMETIME;
        public int Timeout { get; set; } = Consts.TIMEOUT;
        public int MaxFrameLen
        {
            get { return _maxFrameLen; }
            // The cap starts as the smaller of the two constants. A value replaces it only when it
            // is positive and strictly below the cap. With a cap C, setting 0, a negative value or
            // C+10 stores C, while C-1 stores C-1.
            set
            {
                int max = Math.Min(Consts.MAXFRAMELEN, Consts.MAXFRAMELEN_SOFTWARE);
                int drvMaxLen = value;
                if (drvMaxLen > 0 && drvMaxLen < max)
                {
                    max = drvMaxLen;
                }
                _maxFrameLen = max;
            }
        }

        /// <summary>
        /// A field initializer bypasses the setter, so until MaxFrameLen is first assigned it holds
        /// MAXFRAMELEN even if MAXFRAMELEN_SOFTWARE is smaller.
        /// </summary>
        int _maxFrameLen = Consts.MAXFRAMELEN;

        /// <summary>
        /// The ID comes from the new parent when one is given, else from this object. MaxFrameLen
        /// passes through the clamping setter again, so the copy always ends up within the cap.
        /// </summary>
        public DriverOptions GetCopy(DriverItem newParent = null)
        {
            long idDriver = 0;

            if (newParent != null)
            {
                idDriver = newParent.IdDriver;
            }
            else
            {
                idDriver = IdDriver;
            }

            return new DriverOptions
            {
                IdDriver = idDriver,
                InterframeTime = this.InterframeTime,
                Timeout = this.Timeout,
                MaxFrameLen = this.MaxFrameLen
            };
        }
    }

    /// <summary>
    /// Common base for every node in the driver tree; navigation below relies on Parent being the
    /// concrete parent type, a DriverItem above a configuration and a configuration above a group
    /// or trend.
    /// </summary>
    public class DriverTreeNode
    {
        public enum NodeFamily
        {
            Root,
            Config,
            Group,
            Trend,
            Variable,
            Unknown
        }

        public DriverTreeNode Parent { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Decided by runtime type, checked in order; any type not listed, including
        /// CalculationFrame, yields Unknown.
        /// </summary>
        public NodeFamily GetNodeFamily()
        {
            if (this is DriverItem)
            {
                return NodeFamily.Root;
            }
            else if (this is DriverConfiguration)
            {
                return NodeFamily.Config;
            }
            else if (this is DriverGroup)
            {
                return NodeFamily.Group;
            }
            else if (this is DriverTrend)
            {
                return NodeFamily.Trend;
            }
            else if (this is DriverVar)
            {
                return NodeFamily.Variable;
            }
            else
            {
                return NodeFamily.Unknown;
            }
        }

        /// <summary>
        /// Returns the highest ID among the node's siblings, the node itself included, read through
        /// its Parent. The casts throw if Parent is null or of another type. Other node types and
        /// empty sibling lists give 0.
        /// </summary>
        public static int GetMaxSiblingIndex(DriverTreeNode drvNode)
        {
            if (drvNode is DriverConfiguration)
            {
                var drvItem = (DriverItem)drvNode.Parent;

                if (drvItem.ConfigurationList.Any())
                {
                    return drvItem.ConfigurationList.Max(g => g.IdDrvConfig);
                }  
            }
            else if (drvNode is DriverGroup)
            {
                var drvConfig = (DriverConfiguration)drvNode.Parent;

                if (drvConfig.GroupList.Any())
                {
                    return drvConfig.GroupList.Max(g => g.IdDriverGroup);
                }
            }
            else if (drvNode is DriverTrend)
            {
                var drvConfig = (DriverConfiguration)drvNode.Parent;

                if (drvConfig.TrendList.Any())
                {
                    return drvConfig.TrendList.Max(g => g.IdDrvTrend);
                }
            }

            return 0;
        }

        /// <summary>
        /// Recursive climb through Parent until a DriverItem is reached. It returns null if the
        /// chain ends first or if a node along the way is not one of the listed types.
        /// </summary>
        public DriverTreeNode GetAncestorRootNode()
        {
            if (this is DriverItem)
            {
                return this;
            }
            if (Parent != null)
            {
                if (this is DriverConfiguration)
                {
                    return Parent.GetAncestorRootNode();
                }
                else if (this is DriverGroup)
                {
                    return Parent.GetAncestorRootNode();
                }
                else if (this is DriverTrend)
                {
                    return Parent.GetAncestorRootNode();
                }
                else if (this is DriverVar)
                {
                    return Parent.GetAncestorRootNode();
                }
                else if (this is CalculationFrame)
                {
                    return Parent.GetAncestorRootNode();
                }
            }

            return null;
        }

        /// <summary>
        /// Climbs to the nearest configuration. A DriverItem is above configurations, so called on
        /// the root it returns null, as it does when the chain breaks.
        /// </summary>
        public DriverTreeNode GetAncestorConfigNode()
        {
            if (this is DriverConfiguration)
            {
                return this;
            }
            if (Parent != null)
            {
                if (this is DriverGroup)
                {
                    return Parent.GetAncestorConfigNode();
                }
                else if (this is DriverTrend)
                {
                    return Parent.GetAncestorConfigNode();
                }
                else if (this is DriverVar)
                {
                    return Parent.GetAncestorConfigNode();
                }
                else if (this is CalculationFrame)
                {
                    return Parent.GetAncestorConfigNode();
                }
            }

            return null;
        }

        /// <summary>
        /// A variable climbs through Parent to its group. A CalculationFrame switches to
        /// GetAncestorConfigNode, so its result is the enclosing configuration, not a group.
        /// Configurations, trends and the root get null.
        /// </summary>
        public DriverTreeNode GetAncestorGroupNode()
        {
            if (this is DriverGroup)
            {
                return this;
            }
            if (Parent != null)
            {
                if (this is DriverVar)
                {
                    return Parent.GetAncestorGroupNode();
                }
                else if (this is CalculationFrame)
                {
                    return Parent.GetAncestorConfigNode();
                }
            }

            return null;
        }
        
        /// <summary>
        /// childFamily only matters for configurations. Trend picks the first trend, but if there
        /// are none it falls back to the first group, and any other family picks the first group.
        /// When a node has no child, including a variable, the node itself is returned.
        /// </summary>
        public DriverTreeNode GetFirstChild(NodeFamily childFamily = NodeFamily.Unknown)
        {
            if (this is DriverItem drvItem)
            {
                if (drvItem.ConfigurationList.Any())
                {
                    return drvItem.ConfigurationList.First();
                }
            }
            else if (this is DriverConfiguration drvCfg)
            {
                if (childFamily == NodeFamily.Trend && drvCfg.TrendList.Any())
                {
                    return drvCfg.TrendList.First();
                }
                else if (drvCfg.GroupList.Any())
                {
                    return drvCfg.GroupList.First();
                }
            }
            else if (this is DriverGroup drvGrp)
            {
                if (drvGrp.VarList.Any())
                {
                    return drvGrp.VarList.First();
                }
            }

            return this;
        }

        /// <summary>
        /// Picks a neighbouring node: the next sibling, or the previous one when this node is last,
        /// falling back to Parent. For configurations, groups and trends the index must be above 0,
        /// so the first sibling gets Parent. For example, in [A, B, C], C gives B, B gives C and A
        /// gives Parent.
        /// </summary>
        public DriverTreeNode GetNearestNode()
        {
            DriverTreeNode nearestNode = Parent;

            if (this is DriverConfiguration thisCfg)
            {
                var drvItem = (DriverItem)Parent;
                if (drvItem.ConfigurationList.Count > 1)
                {
                    int cfgIdx = drvItem.ConfigurationList.IndexOf(thisCfg);
                    if (cfgIdx > 0)
                    {
                        if((cfgIdx + 1) == drvItem.ConfigurationList.Count)
                        {
                            return drvItem.ConfigurationList[cfgIdx - 1];
                        }
                        else
                        {
                            return drvItem.ConfigurationList[cfgIdx + 1];
                        }
                    }
                }
            }
            else if (this is DriverGroup thisGrp)
            {
                var drvCfg = (DriverConfiguration)Parent;
                if (drvCfg.GroupList.Count > 1)
                {
                    int grpIdx = drvCfg.GroupList.IndexOf(thisGrp);
                    if (grpIdx > 0)
                    {
                        if ((grpIdx + 1) == drvCfg.GroupList.Count)
                        {
                            return drvCfg.GroupList[grpIdx - 1];
                        }
                        else
                        {
                            return drvCfg.GroupList[grpIdx + 1];
                        }
                    }
                }
            }
            else if (this is DriverTrend drvTrn)
            {
                var drvCfg = (DriverConfiguration)Parent;
                if (drvCfg.TrendList.Count > 1)
                {
                    int tndIdx = drvCfg.TrendList.IndexOf(drvTrn);
                    if (tndIdx > 0)
                    {
                        if ((tndIdx + 1) == drvCfg.TrendList.Count)
                        {
                            return drvCfg.TrendList[tndIdx - 1];
                        }
                        else
                        {
                            return drvCfg.TrendList[tndIdx + 1];
                        }
                    }
                }
            }
            else if (this is DriverVar drvVar)
            {
                var drvGrp = (DriverGroup)Parent;
                if (drvGrp.VarList.Count > 1)
                {
                    if (drvVar.VarFamily == VariableFamilyEnum.Digital)
                    {
                        // A digital variable only looks among variables at the same Address,
                        // whatever their family; if it is alone at that address the result is
                        // Parent even when the group holds other variables.
                        var digVarSameAddr = drvGrp.VarList.Where(v => v.Address == drvVar.Address).ToList();
                        if (digVarSameAddr.Count > 1)
                        {
                            int varIdx = digVarSameAddr.IndexOf(drvVar);
                            if (varIdx >= 0)
                            {
                                if ((varIdx + 1) == digVarSameAddr.Count)
                                {
                                    return digVarSameAddr[varIdx - 1];
                                }
                                else
                                {
                                    return digVarSameAddr[varIdx + 1];
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unlike the branches above, index 0 is accepted here, so the first of two
                        // or more variables gets the second one.
                        int varIdx = drvGrp.VarList.IndexOf(drvVar);
                        if (varIdx >= 0)
                        {
                            if ((varIdx + 1) == drvGrp.VarList.Count)
                            {
                                return drvGrp.VarList[varIdx - 1];
                            }
                            else
                            {
                                return drvGrp.VarList[varIdx + 1];
                            }

                        }
                    }
                } 
            }
        

            return nearestNode;
        }

    }

    /// <summary>
    /// Trend node under a configuration; its VarList entries point at groups by IdDrvGroup rather
    /// than by reference.
    /// </summary>
    public class DriverTrend : DriverTreeNode
    {
        public List<DriverTrendVariables> VarList;

        public bool Enable { get; set; } = true;

        public DriverTrend()
        {
            VarList = new List<DriverTrendVariables>();
        }

        public long IdDriver { get; set; }
        public int IdDriverConfig { get; set; }
        public int IdDrvTrend { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// The new ID is one above the highest trend ID in the whole driver, raised further if
        /// needed above the highest sibling. For example, with a driver maximum of 7 and a sibling
        /// maximum of 4, max(1+4, 1+7) gives 8. The root must be reachable, or the DriverItem cast
        /// fails on null. The copy is returned but not added to any TrendList.
        /// </summary>
        public DriverTrend GetCopy(DriverConfiguration newParent = null, DriverConfiguration oldParent = null)
        {
            DriverConfiguration drvConfig = null;
            long drvId = 0;
            int configId = 0;
            int drvTrendId = 1;

            if (newParent != null)
            {
                drvConfig = newParent;
                drvId = newParent.IdDriver;
                configId = newParent.IdDrvConfig;

                drvTrendId +=  ((DriverItem)newParent.GetAncestorRootNode()).GetMaxIdDrvTrend();
                if (newParent.TrendList.Any())
                {
                    // The sibling maximum is read through the first existing trend, so that
                    // trend's Parent must be newParent for the figure to refer to the target
                    // configuration.
                    drvTrendId = Math.Max(1 + GetMaxSiblingIndex(newParent.TrendList[0]), drvTrendId);
                }

            }
            else
            {
                // Without a new parent the copy belongs to this trend's own configuration and
                // keeps its driver and configuration IDs.
                drvConfig = (DriverConfiguration)this.Parent;
                drvId = IdDriver;
                configId = IdDriverConfig;
                drvTrendId += ((DriverItem)this.GetAncestorRootNode()).GetMaxIdDrvTrend();
                drvTrendId = Math.Max(1 + GetMaxSiblingIndex(this), drvTrendId);
            }

            DriverTrend copy = new DriverTrend
            {
                Parent = drvConfig,
                IdDriver = drvId,
                IdDriverConfig = configId,
                IdDrvTrend = drvTrendId,
                Name = Name,
                Enable = Enable,
                Notes = Notes
            };

            // A null source list leaves the copy with the empty list from its constructor.
            if (VarList != null)
            {
                copy.VarList = new List<DriverTrendVariables>();
                foreach (DriverTrendVariables srcVar in VarList)
                {
                    var trnVarCpy = srcVar.GetCopy();
                    trnVarCpy.IdDriver = drvId;
                    trnVarCpy.IdDrvTrend = drvTrendId;

                    // Group IDs are remapped only when moving between two different configurations
                    // that both have group lists. The match is by position: if old groups have IDs
                    // [3, 5, 9], ID 5 sits at index 1, and with new groups [10, 11, 12] it becomes
                    // 11. Without a group at that index the old ID is kept, and SingleOrDefault
                    // throws if two old groups share the ID.
                    if (newParent != null && newParent != oldParent && oldParent != null && 
                        oldParent.GroupList != null && oldParent.GroupList.Any() && newParent.GroupList != null)
                    {
                        var oldIdGroup = oldParent.GroupList.SingleOrDefault(g => g.IdDriverGroup == trnVarCpy.IdDrvGroup);
                        if (oldIdGroup != null)
                        {
                            int index = oldParent.GroupList.IndexOf(oldIdGroup);
                            if (index >= 0)
                            {
                                var newIdGroup = newParent.GroupList.ElementAtOrDefault(index);
                                if (newIdGroup != null)
                                {
                                    trnVarCpy.IdDrvGroup = newIdGroup.IdDriverGroup;
                                }
                            }
                        }                            
                    }

                    copy.VarList.Add(trnVarCpy);
                }
            }

            return copy;
        }
    }

    /// <summary>
    /// One plotted series of a trend, bound to a driver, trend and group by their numeric IDs.
    /// </summary>
    public class DriverTrendVariables
    {
        public long IdDriver { get; set; }

        public int IdDrvTrend { get; set; }

        public int IdDrvGroup { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public string Color { get; set; }

        public DriverTrendVariables GetCopy()
        {
            return new DriverTrendVariables
            {
                IdDriver = this.IdDriver,
                IdDrvTrend = this.IdDrvTrend,
                IdDrvGroup = this.IdDrvGroup,
                Name = this.Name,
                Type = this.Type,
                Color = this.Color,
            };
        }

        /// <summary>
        /// Field-by-field value comparison of all six properties; a null cmp throws.
        /// </summary>
        public bool IsEqualTo(DriverTrendVariables cmp)
        {
            if (IdDriver != cmp.IdDriver ||
                IdDrvTrend != cmp.IdDrvTrend ||
                IdDrvGroup != cmp.IdDrvGroup ||
                Name != cmp.Name ||
                Type != cmp.Type ||
                Color != cmp.Color)
            {
                return false;
            }
            return true;
        }
    }

}
