/*
 * Builds a Modbus RTU driver description from driver settings and RS-485 port settings and writes
 * it to a file as XML. SaveToFile fills one DriverItem in a fixed order: general data, frame
 * options, serial parameters, slave address, then a single configuration. The configuration step
 * turns four variable collections into driver groups. It splits them by name, tariff, publish
 * mode, channel type or read/write function, and opens a new numbered group whenever the current
 * one is full. All steps share the m_driver instance created in the constructor.
 */
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Rs485;
using GARTENO.Model.XmlDriver.Variables;
using System;
using System.Collections.Generic;
using System.Linq;
using FENTATIA.DataAccess.DriverEditorEngine.Engine;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
using FENTATIA.ObjectModel.ModbusDriverEditor.Extensions;
using FENTATIA.ObjectModel.ModbusDriverEditor.Models;

namespace GARTENO.Model.XmlDriver.DriverCreator
{
    /// <summary>
    /// Holds one DriverItem per instance. The settings objects passed to the constructor are only
    /// read when SaveToFile runs, so changes made to them before that call still reach the file.
    /// </summary>
    class FentatiaDriverCreator
    {
        #region Public Methods
        /// <summary>
        /// Passed to every realtime bit variable's ToDriverVar call together with the full bit
        /// list. The default answers true for any channel name, so a caller that needs other
        /// answers must replace it before SaveToFile.
        /// </summary>
        public Func<string, bool> IsInputCoilWriteable { get; set; } = (channelName) =>
        {
            return true;
        };
        #endregion

        #region Constructors
        public FentatiaDriverCreator(IXmlDriverSettings driverSettings, IRs485Settings portSettings)
        {
            // The driver starts empty and every Prepare step writes into this one object;
            // DriverOpt and the address list are created there only if still null.
            m_driver = new DriverItem();
            m_driverSettings = driverSettings;
            m_portSettings = portSettings;
        }
        #endregion

        #region Public Methods
        public void SaveToFile(string filePath)
        {
            // Order matters: the configuration step copies m_driver.IdDriver, which
            // PrepareDriverGeneralData sets first. Repeated calls on one instance keep appending
            // to the address and configuration lists of the same m_driver.
            PrepareDriverGeneralData(m_driverSettings);
            PrepareDriverOptionData();
            PrepareDriverComportData(m_portSettings);
            PrepareDriverAddressData(m_portSettings);
            PrepareDriverConfigurationData(m_driverSettings);

            // The XML is built in memory from the finished DriverItem before it is written to
            // filePath.
            var exporter = new DriverXmlExporter();
            var xml = exporter.ExportDriver(m_driver);
            exporter.SaveToFile(xml, filePath);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Splits variables into layers so no layer holds two variables with the same VarName.
        /// Layer i takes the i-th variable of each name. Example: A has [a1, a2] and B has [b1];
        /// layer 0 is [a1, b1] and layer 1 is [a2]. A null input gives an empty sequence.
        /// </summary>
        protected IEnumerable<IEnumerable<IEm24Variable>> SplitListDuplicates(IEnumerable<IEm24Variable> inputList)
        {
            var output = new Dictionary<int, List<IEm24Variable>>();

            if (inputList == null)
                return output.Values;

            // Variables whose ToXmlFields() is null, or whose VarName is null or empty, drop out
            // here and appear in no layer.
            var varsByVarName = inputList.GroupBy(x => x.ToXmlFields()?.VarName)
                                              .Where(g => !string.IsNullOrEmpty(g.Key))
                                              .ToDictionary(g => g.Key, g => g.ToList());

            // DefaultIfEmpty makes Max return 0 when no names remain, so the loop does not run and
            // an empty sequence is returned.
            var maxNumVars = varsByVarName.Select(x => x.Value.Count()).DefaultIfEmpty().Max();
            for (var i = 0; i < maxNumVars; i++)
            {
                output[i] = new List<IEm24Variable>();
                // The keys are copied with ToList because entries are removed from the dictionary
                // inside this loop.
                foreach (var key in varsByVarName.Keys.ToList())
                {
                    var value = varsByVarName[key].Skip(i).FirstOrDefault();
                    if (value != null)
                    {
                        output[i].Add(value);
                    }
                    else
                    {
                        // A name with no i-th variable is dropped so later layers skip it. Every
                        // layer still gets at least one variable, because i stays below the length
                        // of the longest list.
                        varsByVarName.Remove(key);
                    }
                }
            }

            return output.Values;
        }
        #endregion

        #region Private Methods
        private void PrepareDriverGeneralData(IXmlDriverSettings driverSettings)
        {
            m_driver.IdDriver = driverSettings.DriverGuid;
            m_driver.Name = "SD2GARTENO24"; //Just so the existing .dri with this name is overwritten
            m_driver.Brand = "EXAMPLE CONTROLS";
            m_driver.Version = driverSettings.DriverVersion;
            m_driver.IdTypeLabel = IdTypeLabelEnum.Generic;
            m_driver.Protocol = PROTOCOL_TYPE.MODBUS_RTU;
            m_driver.UseFrameOptimization = true;
            m_driver.Source = DriverSource.SD2GARTENO24;
            m_driver.ExtraOption1 = string.Empty;
            m_driver.ExtraOption2 = string.Empty;
            m_driver.Notes = string.Empty;
            m_driver.CodeAddress = string.Empty;
            // Stamps the current local time, converted to epoch by the extension method and
            // narrowed to int.
            m_driver.DriverDate = (int)DateTime.Now.LocalTimeToEpoch();
        }

        private void PrepareDriverOptionData()
        {
            if (m_driver.DriverOpt == null)
            {
                m_driver.DriverOpt = new DriverOptions();
            }

            m_driver.DriverOpt.MaxFrameLen = 50; //Max 50 bytes in message
            // These frame settings are fixed values and do not depend on the port or driver
            // settings.
            m_driver.DriverOpt.InterframeTime = 10;
            m_driver.DriverOpt.Timeout = 500;
        }

        private void PrepareDriverComportData(IRs485Settings portSettings)
        {
            BaudRateEnum baudRate;
            // Values outside the listed cases fall back to 9600 baud; the later switches likewise
            // fall back to 8 data bits, one stop bit and no parity.
            switch (portSettings.BaudRate)
            {
                case BaudRates._2400:
                    baudRate = BaudRateEnum.BR2400;
                    break;
                case BaudRates._4800:
                    baudRate = BaudRateEnum.BR4800;
                    break;
                case BaudRates._9600:
                    baudRate = BaudRateEnum.BR9600;
                    break;
                case BaudRates._19200:
                    baudRate = BaudRateEnum.BR19200;
                    break;
                case BaudRates._38400:
                    baudRate = BaudRateEnum.BR38400;
                    break;
                case BaudRates._57600:
                    baudRate = BaudRateEnum.BR57600;
                    break;
                case BaudRates._115200:
                    baudRate = BaudRateEnum.BR115200;
                    break;
                default:
                    baudRate = BaudRateEnum.BR9600;
                    break;
            }

            DataBitsEnum dataBits;
            switch (portSettings.DataLength)
            {
                case DataLengths.SevenBits:
                    dataBits = DataBitsEnum.BIT7;
                    break;
                case DataLengths.EightBits:
                    dataBits = DataBitsEnum.BIT8;
                    break;
                default:
                    dataBits = DataBitsEnum.BIT8;
                    break;
            }

            StopBitsEnum stopBit;
            switch (portSettings.StopBit)
            {
                case StopBits.One:
                    stopBit = StopBitsEnum.STOP1;
                    break;
                case StopBits.Two:
                    stopBit = StopBitsEnum.STOP2;
                    break;
                default:
                    stopBit = StopBitsEnum.STOP1;
                    break;
            }

            ParityEnum parity;
            switch (portSettings.Parity)
            {
                case Parities.Even:
                    parity = ParityEnum.EVEN;
                    break;
                case Parities.None:
                    parity = ParityEnum.NONE;
                    break;
                case Parities.Odd:
                    parity = ParityEnum.ODD;
                    break;
                default:
                    parity = ParityEnum.NONE;
                    break;
            }

            //The fixed selectable speed is marked with an asterisk at the beginning of the string
            const string fixedSelectableSpeedChar = "*";
            m_driver.PortType = PORT_TYPE.RS485;
            // Each serial field is stored as text: the asterisk followed by the enum's
            // description, so the baud rate, data bits, stop bit and parity are all marked the
            // same way.
            m_driver.BaudRate = fixedSelectableSpeedChar + baudRate.GetDescription().ToString();
            m_driver.DataBits = fixedSelectableSpeedChar + dataBits.GetDescription().ToString();
            m_driver.StopBit = fixedSelectableSpeedChar + stopBit.GetDescription().ToString();
            m_driver.Parity = fixedSelectableSpeedChar + parity.GetDescription().ToString();
        }

        private void PrepareDriverAddressData(IRs485Settings portSettings)
        {
            // Only the slave side is described, using the configured Modbus address; one address
            // entry is appended per call.
            var driverAddress = new DriverAddress
            {
                Device = DEVICE_SIDE.SLAVE,
                Addr1 = portSettings.ModbusAddress
            };

            if (m_driver.DriverAddessList == null)
            {
                m_driver.DriverAddessList = new List<DriverAddress>();
            }

            m_driver.DriverAddessList.Add(driverAddress);
        }

        private void PrepareDriverConfigurationData(IXmlDriverSettings driverSettings)
        {
            // A single configuration, always numbered 1 in group 0, that takes the driver id
            // already set by PrepareDriverGeneralData.
            var driverConfig = new DriverConfiguration
            {
                Parent = m_driver,
                IdDriver = m_driver.IdDriver,
                IdDrvConfig = 1,
                Name = driverSettings.XmlConfigurationName(),
                GroupNumber = 0
            };

            m_driver.ConfigurationList.Add(driverConfig);
            // ConfigsNum is kept equal to the list length after the add.
            m_driver.ConfigsNum = m_driver.ConfigurationList.Count;

            // Raw is handled before Converted, so raw groups of a name are created before its
            // converted groups.
            var publishModes = new VarModes[] { VarModes.Raw, VarModes.Converted };
            //
            //Em24 Variables
            //
            foreach (var groupByEm24Name in driverSettings.Em24Vars.GroupBy(x => x.Em24Name))
            {
                var em24Name = groupByEm24Name.Key;
                foreach (VarModes publishMode in publishModes)
                {
                    // A variable whose PublishMode has both flags is picked up in both passes and
                    // ends up in a raw group and a converted group.
                    var vars = groupByEm24Name.Where(x => x.PublishMode.HasFlag(publishMode)).ToList();
                    if (vars.Count == 0)
                        continue;

                    var varsWithoutGroup = new List<IEm24Variable>();
                    var varsTariff1 = new List<IEm24Variable>();
                    var varsTariff2 = new List<IEm24Variable>();
                    foreach (var variable in vars)
                    {
                        // T1 is tested first, so a variable that requires both tariff groups goes
                        // only to T1.
                        if (variable.RequiresGroup("T1"))
                        {
                            varsTariff1.Add(variable);
                        }
                        else if (variable.RequiresGroup("T2"))
                        {
                            varsTariff2.Add(variable);
                        }
                        else
                        {
                            varsWithoutGroup.Add(variable);
                        }
                    }

                    // Gives names such as "Meter" for raw and "Meter Converted" for converted,
                    // where the suffix includes its leading space.
                    string publishModeStr = publishMode == VarModes.Converted ? " Converted" : string.Empty;
                    //Iterations (required for instance for converted time variables in which each variable will have the same group)
                    if (varsWithoutGroup.Count > 0)
                    {
                        // Each duplicate-free layer gets its own group, and all of these groups
                        // share the same name. Two variables named alike therefore land in two
                        // groups called "Meter".
                        foreach (var listDuplicateGroupWithoutGroup in SplitListDuplicates(varsWithoutGroup))
                        {
                            var groupName = string.Format("{0}{1}", em24Name, publishModeStr);

                            var driverGroup = driverConfig.AddEm24DriverGroup(groupName);
                            foreach (var variable in listDuplicateGroupWithoutGroup)
                            {
                                var driverVar = variable.ToDriverVar(driverGroup.IdDriver);
                                driverGroup.AddDriverVar(driverVar);
                            }
                        }
                    }


                    //T1
                    if (varsTariff1.Count > 0)
                    {
                        // Tariff variables are not split into layers; each tariff gets at most one
                        // group per name and mode, e.g. "Meter T1" or "Meter T2 Converted".
                        string groupName = string.Format("{0} {1}{2}", em24Name, "T1", publishModeStr);
                        var driverGroup = driverConfig.AddEm24DriverGroup(groupName);
                        foreach (var variable in varsTariff1)
                        {
                            var driverVar = variable.ToDriverVar(driverGroup.IdDriver);
                            driverGroup.AddDriverVar(driverVar);
                        }
                    }

                    //T2
                    if (varsTariff2.Count > 0)
                    {
                        string groupName = string.Format("{0} {1}{2}", em24Name, "T2", publishModeStr);
                        var driverGroup = driverConfig.AddEm24DriverGroup(groupName);
                        foreach (var variable in varsTariff2)
                        {
                            var driverVar = variable.ToDriverVar(driverGroup.IdDriver);
                            driverGroup.AddDriverVar(driverVar);
                        }
                    }
                }
            }


            //                
            //GARTENO Formula Variables
            //
            foreach (var groupByFormulaType in driverSettings.FormulaVars.GroupBy(x => x.Formula))
            {
                var formulaTypeName = groupByFormulaType.Key.ToString();

                // Variables with no ChannelsRange are grouped under the default IoType value.
                foreach (var groupByFormulaIo in groupByFormulaType.GroupBy(x => x.ChannelsRange?.ChannelType ?? default(IoType)))
                {
                    var formulaIo = groupByFormulaIo.Key;

                    //DriverGroup element used to iterate the block, add/create new driver group until it can be mixed in raw and converted mode
                    HashSet<DriverGroup> driverGroups = new HashSet<DriverGroup>();
                    // The set's count is read before the group is added, so the first name ends in
                    // 0, the next in 1, and so on, per channel type and formula.
                    var groupName = string.Format("{0}{1}{2}", formulaIo.ToString(), formulaTypeName, driverGroups.Count);
                    var driverGroup = driverConfig.AddFormulaDriverGroup(groupName, formulaIo);
                    driverGroups.Add(driverGroup);

                    foreach (var var in groupByFormulaIo)
                    {
                        foreach (VarModes publishMode in publishModes)
                        {
                            // One driver variable is made per publish flag, so a variable set for
                            // Raw and Converted fills two slots in the group.
                            if (var.PublishMode.HasFlag(publishMode))
                            {
                                // The limit is checked before each add, so a new group is opened
                                // only when another variable actually needs a slot.
                                if (driverGroup.HasReachedMaxNumGenericVars())
                                {
                                    groupName = string.Format("{0}{1}{2}", formulaIo.ToString(), formulaTypeName, driverGroups.Count);
                                    driverGroup = driverConfig.AddFormulaDriverGroup(groupName, formulaIo);
                                    driverGroups.Add(driverGroup);
                                }

                                // The current count of generic variables is passed in as the new
                                // variable's position within its group.
                                var driverVar = var.ToDriverVar(driverGroup.IdDriver, driverGroup.NumGenericVars(), publishMode, formulaIo);
                                driverGroup.AddDriverVar(driverVar);
                            }
                        }
                    }
                }
            }
            //                
            //GARTENO Realtime Variables Genericsegments
            //
            foreach (var groupByRealtimeType in driverSettings.RealtimeWordVars.GroupBy(x => x.Identifier.ChannelType))
            {
                var realtimeIo = groupByRealtimeType.Key;

                //DriverGroup element used to iterate and create several driver groups
                HashSet<DriverGroup> driverGroups = new HashSet<DriverGroup>();
                // Word groups follow the same numbering as formula groups, one numbered series per
                // channel type, e.g. names ending in Words0, Words1.
                var groupName = string.Format("{0}{1}{2}", realtimeIo.ToString(), "Words", driverGroups.Count);
                var driverGroup = driverConfig.AddDigitalWordsGroup(groupName, realtimeIo);
                driverGroups.Add(driverGroup);

                foreach (var var in groupByRealtimeType)
                {
                    // A full group is replaced by a fresh one before the variable is converted, so
                    // each variable's position counts from the group it is added to.
                    if (driverGroup.HasReachedMaxNumGenericVars())
                    {
                        groupName = string.Format("{0}{1}{2}", realtimeIo.ToString(), "Words", driverGroups.Count);
                        driverGroup = driverConfig.AddDigitalWordsGroup(groupName, realtimeIo);
                        driverGroups.Add(driverGroup);
                    }

                    var driverVar = var.ToDriverVar(driverGroup.IdDriver, driverGroup.NumGenericVars());
                    driverGroup.AddDriverVar(driverVar);
                }
            }


            //
            //GARTENO Realtime Bit Variables
            //
            foreach (var groupByRealtimeType in driverSettings.RealtimeBitVars.GroupBy(x => x.Identifier.ChannelType))
            {
                var realtimeIo = groupByRealtimeType.Key;

                //DriverGroup element used to iterate the block, add/create new driver group until it can be mixed in raw and converted mode
                HashSet<DriverGroup> driverGroups = new HashSet<DriverGroup>();
                List<DriverVar> driverVars = new List<DriverVar>();

                //1.- Create all the DriverVar elements
                foreach (var var in groupByRealtimeType)
                {
                    // Conversion gets the whole bit list and the writeability check, not only the
                    // variables of this channel type.
                    var driverVar = var.ToDriverVar(driverSettings.RealtimeBitVars, IsInputCoilWriteable);
                    // Unpublished bits give null and are skipped.
                    if (driverVar != null)
                        driverVars.Add(driverVar);
                }

                // The key joins the read and write functions, so bits share a group only when both
                // functions match.
                foreach (var driverVarGroupByPollAndWrite in driverVars.GroupBy(x => string.Format("{0}+{1}", x.FuncR, x.FuncW)).ToList())
                {
                    //2.- Group the previous DriverVar depending of they Read/Write Register
                    //3.- Create one or more DriverGroup to match a limitation
                    //4.- Assign all the DriverVar to a DriverGroup
                    var groupName = string.Format("{0}{1}{2}", realtimeIo.ToString(), "Bits", driverGroups.Count);
                    // The group counter is shared across all function pairs of a channel type. For
                    // example, if the first pair fills Bits0 and Bits1, the next pair starts at
                    // Bits2.
                    var driverGroup = driverConfig.AddDigitalBitsGroup(groupName, realtimeIo);
                    driverGroups.Add(driverGroup);
                    foreach (var driverVar in driverVarGroupByPollAndWrite)
                    {
                        if (driverGroup.HasReachedMaxNumDigitalVars())
                        {
                            groupName = string.Format("{0}{1}{2}", realtimeIo.ToString(), "Bits", driverGroups.Count);
                            driverGroup = driverConfig.AddDigitalBitsGroup(groupName, realtimeIo);
                            driverGroups.Add(driverGroup);
                        }

                        // The variable is tied to its final group and given that group's next
                        // digital name before it is added.
                        driverVar.AssignToGroup(driverGroup, driverGroup.NextDigitalVarName());

                        driverGroup.AddDriverVar(driverVar);
                    }
                }
            }

            // Runs once, after all four variable sections have built their groups.
            driverConfig.RemoveInvalidGroups();
        }
        #endregion

        #region Private Elements
        /// <summary>
        /// The driver that every Prepare step fills and that SaveToFile exports.
        /// </summary>
        protected FENTATIA.ObjectModel.ModbusDriverEditor.Models.DriverItem m_driver;
        /// <summary>
        /// Read by the general-data and configuration steps when SaveToFile runs.
        /// </summary>
        IXmlDriverSettings m_driverSettings;
        /// <summary>
        /// Read by the serial-port and address steps when SaveToFile runs.
        /// </summary>
        IRs485Settings m_portSettings;
        #endregion
    }
}
