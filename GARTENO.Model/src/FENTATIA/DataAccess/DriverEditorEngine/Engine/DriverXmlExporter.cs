/*
 * Turns an in-memory driver model into an XML document, builds a file name for it and writes it to
 * disk with a signature. ExportDriver is the entry point: PrepareDriverData creates the root
 * element, and a chain of private Prepare methods builds each nested section from the DriverItem,
 * its configurations, groups, variables, frames and trends. Sections with no data are usually left
 * out, because those builders return null or an empty sequence, and adding null to an XContainer
 * adds nothing. SaveToFile is called separately with the finished document. It signs the
 * serialized text and writes it through a file helper that is held in a static field and shared by
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using FENTATIA.DataAccess.DriverEditorEngine.Data.Extensions;
using FENTATIA.DataAccess.DriverEditorEngine.Extensions;
using FENTATIA.DataAccess.DriverEditorEngine.Helpers;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
using FENTATIA.ObjectModel.ModbusDriverEditor.Models;

namespace FENTATIA.DataAccess.DriverEditorEngine.Engine
{
    /// <summary>
    /// Holds no per-instance state: every instance shares the static file helper, and the export
    /// methods work only from their arguments.
    /// </summary>
    public class DriverXmlExporter
    {
        /// <summary>
        /// Static, so one replacement set through SetTestingInstance affects every
        /// DriverXmlExporter in the process until it is replaced again.
        /// </summary>
        static IFileHelper _fileHelper;

        public DriverXmlExporter()
        {
        }

        /// <summary>
        /// Replaces the shared file helper unconditionally, even after the default FileHelper has
        /// already been created. Passing null makes the FileHelper getter create a new default
        /// FileHelper on its next use.
        /// </summary>
        internal static void SetTestingInstance(IFileHelper newInstance)
        {
            _fileHelper = newInstance;
        }

        /// <summary>
        /// Lazily creates the default FileHelper on first access and reuses it afterwards, so
        /// SaveToFile writes through whatever instance is stored at that moment.
        /// </summary>
        static IFileHelper FileHelper
        {
            get
            {
                if (_fileHelper == null)
                {
                    _fileHelper = new FileHelper();
                }
                return _fileHelper;
            }
        }

        /// <summary>
        /// Returns the built document, or null for a null argument or for any exception thrown
        /// while building. Errors are swallowed and only written to the console, so callers must
        /// check for null rather than catch exceptions.
        /// </summary>
        public XDocument ExportDriver(DriverItem driverItem)
        {
            try
            {
                if (driverItem == null)
                {
                    throw new ArgumentNullException("driver item null argument");
                }
                return PrepareDriverData(driverItem);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception caught exporting in XML document");
                System.Console.WriteLine(ex.ToString());
            }
            // Reached only after an exception has been caught; the successful path returns inside
            // the try block.
            return null;
        }

        /// <summary>
        /// Builds a name of the form prefix_brand_name.xml. For example, a PvInverter whose Brand
        /// and Name have no listed characters gives "I_Brand_Name.xml". A null driver gives an
        /// empty string rather than throwing.
        /// </summary>
        public string GetDriverFileName(DriverItem driverItem)
        {
            string driverFileName = string.Empty;
            if (driverItem != null)
            {
                string tmpType;

                // The single-letter prefix groups device types into three families: "E" for all
                // meter and analyser types, "G" for Generic and "I" for PvInverter.
                switch (driverItem.IdTypeLabel)
                {
                    case IdTypeLabelEnum.EnergyMeter:
                    case IdTypeLabelEnum.EnergyAnalyser:
                    case IdTypeLabelEnum.PowerQualityAnalyser:
                    case IdTypeLabelEnum.MultifunctionMeter:
                    case IdTypeLabelEnum.QuickFitEnergyMeter:
                    case IdTypeLabelEnum.RetroFitEnergyMeter:
                    case IdTypeLabelEnum.PowerTransducer:
					case IdTypeLabelEnum.DcEnergyMeter:
						case IdTypeLabelEnum.BranchCircuitMeter: tmpType = "E"; break;

                    case IdTypeLabelEnum.Generic: tmpType = "G"; break;

                    case IdTypeLabelEnum.PvInverter: tmpType = "I"; break;

                    // Any IdTypeLabel value not listed above also falls back to "E", so adding a
                    // new enum value without a case gives it the meter prefix.
                    default: tmpType = "E"; break;
                }

                // Characters passed to ReplaceAll together with the underscore below; the same
                // list is applied to both Brand and Name.
                char[] charsToReplace = new char[] { '#', ';', '&', '.', '"', '\'', ',', '\\', '/', ':', '!', '?', '*', '$', '{', '}', '[', ']', '(', ')', '@', '>', '<', '|', ' ', '+','=','%', '~', '^' };
                char charreplacement = '_';
                string tmpDriverBrand = driverItem.Brand.ReplaceAll(charsToReplace, charreplacement);
                string tmpDriverName = driverItem.Name.ReplaceAll(charsToReplace, charreplacement);

                // The literal underscores separate prefix, brand and name, so underscores produced
                // by the replacement cannot be told apart from these separators in the resulting
                // name.
                driverFileName = tmpType + "_" + tmpDriverBrand + "_" + tmpDriverName + ".xml";
            }
            return driverFileName;
        }

        /// <summary>
        /// Returns true only when the document is non-null and both signing and writing complete
        /// without an exception. A null document returns false without touching the file system.
        /// Exceptions are printed to the console and turned into false.
        /// </summary>
        public bool SaveToFile(XDocument xml, string filePath)
        {
            bool failed = false;

            if (xml != null)
            {
                try
                {
                    // ADd signature
                    string xmlString = xml.ToStringWithXmlDeclaration();
                    // The text that is written is the result of GenerateSignature applied to the
                    // serialized document, not the plain serialization. The signature is therefore
                    // computed over exactly the string produced on the line above.
                    string xmlContent = DriverSignature.GenerateSignature(xmlString);

                    // save XML file
                    FileHelper.WriteFileAsText(filePath, xmlContent);
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown, so the caller learns of the failure only
                    // through the false return value.
                    failed = true;
                    Console.WriteLine(ex.ToString());
                }
            }
            else
            {
                failed = true;
            }

            // Equivalent to returning !failed; both the null-document branch and the catch branch
            // lead to false.
            return failed == false;
        }

        /// <summary>
        /// Creates the EOS_driver root with an xsi namespace declaration and then appends the five
        /// top-level sections. This method does no null handling of its own; failures propagate to
        /// ExportDriver's catch.
        /// </summary>
        private XDocument PrepareDriverData(DriverItem driverItem)
        {
            XNamespace xmlns = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            // Used as the value of xsi:noNamespaceSchemaLocation, so the document points readers
            // at driver_schema.xsd by relative name and its own elements carry no namespace.
            XNamespace schemas = XNamespace.Get("driver_schema.xsd");

            XDocument doc = new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement("EOS_driver",
                                    new XAttribute(XNamespace.Xmlns + "xsi", xmlns),
                                    new XAttribute(xmlns + "noNamespaceSchemaLocation", schemas)
                                )
                            );

            // The children appear in the output in exactly this call order: general,
            // configurations, options, comPort, then zero or more addresses elements.
            doc.Element("EOS_driver").Add(PrepareDriverGeneralData(driverItem));
            doc.Element("EOS_driver").Add(PrepareDriverConfigurationData(driverItem));
            doc.Element("EOS_driver").Add(PrepareDriverOptionData(driverItem));
            doc.Element("EOS_driver").Add(PrepareDriverComportData(driverItem));
            doc.Element("EOS_driver").Add(PrepareDriverAddressData(driverItem));

            return doc;
        }

        /// <summary>
        /// Lazily yields one addresses element per entry, and the root's Add enumerates it
        /// immediately. A null or empty list yields nothing, so no addresses element appears at
        /// all.
        /// </summary>
        private IEnumerable<XElement> PrepareDriverAddressData(DriverItem driverItem)
        {
            if (driverItem.DriverAddessList != null && driverItem.DriverAddessList.Any())
            {
                foreach (var driverAddress in driverItem.DriverAddessList)
                {
                    XElement addressElement = new XElement("addresses");
                    // Device is written as its numeric enum value, not its name.
                    addressElement.Add(new XElement("device", (int)driverAddress.Device));

                    // A null or empty NumAddr still produces a numaddr element, but an empty one.
                    // The element is present either way, unlike the optional elements elsewhere in
                    // this exporter.
                    if (!String.IsNullOrEmpty(driverAddress.NumAddr))
                    {
                        addressElement.Add(new XElement("numaddr", driverAddress.NumAddr));
                    }
                    else
                    {
                        // XElement with null content produces an empty element such as <numaddr
                        // />.
                        addressElement.Add(new XElement("numaddr", null));
                    }

                    addressElement.Add(new XElement("add1",
                                            new XElement("value", driverAddress.Addr1),
                                            new XElement("value_min", driverAddress.Addr1Min),
                                            new XElement("value_max", driverAddress.Addr1Max)
                                        ));

                    addressElement.Add(new XElement("add2",
                                            new XElement("value", driverAddress.Addr2),
                                            new XElement("value_min", driverAddress.Addr2Min),
                                            new XElement("value_max", driverAddress.Addr2Max)
                                        ));

                    addressElement.Add(new XElement("add3",
                                            new XElement("value", driverAddress.Addr3),
                                            new XElement("value_min", driverAddress.Addr3Min),
                                            new XElement("value_max", driverAddress.Addr3Max)
                                        ));

                    yield return addressElement;
                }
            }
            yield break;
        }

        /// <summary>
        /// Always emitted, because the serial-port fields are written unconditionally.
        /// </summary>
        private XElement PrepareDriverComportData(DriverItem driverItem)
        {
            XElement nodeElement = new XElement("comPort");

            // PortType is written as an integer through Convert.ToInt32. The other four values are
            // written as XElement formats them.
            nodeElement.Add(new XElement("type", Convert.ToInt32(driverItem.PortType)));
            nodeElement.Add(new XElement("baud", driverItem.BaudRate));
            nodeElement.Add(new XElement("data", driverItem.DataBits));
            nodeElement.Add(new XElement("stop", driverItem.StopBit));
            nodeElement.Add(new XElement("parity", driverItem.Parity));

            return nodeElement;
        }

        /// <summary>
        /// Dereferences DriverOpt directly, so a driver with no options object makes the export
        /// fail and ExportDriver returns null.
        /// </summary>
        private XElement PrepareDriverOptionData(DriverItem driverItem)
        {
            XElement nodeElement = new XElement("options");

            nodeElement.Add(new XElement("maxframelen", driverItem.DriverOpt.MaxFrameLen));
            nodeElement.Add(new XElement("interframetime", driverItem.DriverOpt.InterframeTime));
            nodeElement.Add(new XElement("timeout", driverItem.DriverOpt.Timeout));

            return nodeElement;
        }

        /// <summary>
        /// Always emits a configurations element, even when ConfigurationList is null, in which
        /// case it contains only configsnum.
        /// </summary>
        private XElement PrepareDriverConfigurationData(DriverItem driverItem)
        {
            // configurations node
            XElement configsElement = new XElement("configurations");
            // Written from the stored ConfigsNum property, not counted from ConfigurationList, so
            // the two are not forced to agree.
            configsElement.Add(new XElement("configsnum", driverItem.ConfigsNum));

            // Each configuration writes its id, name and groupsnum first, followed by its group,
            // trends and superframes children in that order.
            if (driverItem.ConfigurationList != null)
            {
                foreach (DriverConfiguration drvConfig in driverItem.ConfigurationList)
                {
                    XElement nodeConfig = new XElement("configuration");
                    nodeConfig.Add(new XElement("idDrvConfig", drvConfig.IdDrvConfig));
                    nodeConfig.Add(new XElement("name", drvConfig.Name));
                    nodeConfig.Add(new XElement("groupsnum", drvConfig.GroupNumber));

                    // Adds the sequence of group elements directly under configuration, with no
                    // wrapper element. An empty sequence adds nothing.
                    nodeConfig.Add(PrepareDriverGroupData(nodeConfig, drvConfig));
                    nodeConfig.Add(PrepareDriverTrendData(nodeConfig, drvConfig));
                    nodeConfig.Add(PrepareDriverSuperFrameData(nodeConfig, drvConfig));

                    configsElement.Add(nodeConfig);
                }
            }
            return configsElement;
        }

        /// <summary>
        /// Returns a single trends wrapper, or null when the list is null or empty, in which case
        /// the caller's Add leaves trends out entirely.
        /// </summary>
        private XElement PrepareDriverTrendData(XElement nodeConfig, DriverConfiguration drvConfig)
        {
            XElement nodeTrends = null;

            if (drvConfig.TrendList != null && drvConfig.TrendList.Any())
            {
                nodeTrends = new XElement("trends");

                foreach (DriverTrend driverTrend in drvConfig.TrendList)
                {
                    XElement nodeTrend = new XElement("trend");
                    nodeTrend.Add(new XElement("trendid", driverTrend.IdDrvTrend));
                    nodeTrend.Add(new XElement("name", driverTrend.Name));
                    // A nullable or plain boolean Enable is written as 1 only when it is exactly
                    // true; false or null gives 0.
                    nodeTrend.Add(new XElement("enabled", (driverTrend.Enable == true) ? 1 : 0));
                    nodeTrend.Add(new XElement("note", driverTrend.Notes));

                    // The vars child is omitted when the trend has no variables, because the
                    // helper returns null.
                    nodeTrend.Add(PrepareDriverTrendDataVars(nodeTrend, driverTrend));

                    nodeTrends.Add(nodeTrend);
                }
            }

            // Returns null when there are no trends, and the caller's Add then drops it.
            return nodeTrends;
        }

        /// <summary>
        /// Builds the vars wrapper for one trend, with one var entry each holding a group id, name,
        /// type and color. Returns null when VarList is null or empty, so the caller omits the
        /// element.
        /// </summary>
        private XElement PrepareDriverTrendDataVars(XElement nodeTrnd, DriverTrend drvTrend)
        {
            XElement nodeTrendVars = null;

            if (drvTrend.VarList != null && drvTrend.VarList.Any())
            {
                nodeTrendVars = new XElement("vars");

                foreach (DriverTrendVariables driverTrendVar in drvTrend.VarList)
                {
                    XElement nodeTrendVar = new XElement("var");
                    nodeTrendVar.Add(new XElement("idDrvGroup", driverTrendVar.IdDrvGroup));
                    nodeTrendVar.Add(new XElement("varname", driverTrendVar.Name));
                    nodeTrendVar.Add(new XElement("type", driverTrendVar.Type));
                    nodeTrendVar.Add(new XElement("color", driverTrendVar.Color));

                    nodeTrendVars.Add(nodeTrendVar);
                }
            }

            return nodeTrendVars;
        }

        /// <summary>
        /// Yields one group element per DriverGroup. The child order is fixed here: id, category,
        /// enable, dependences, contributive, labelDevice, type, variables, frames, instrumtype,
        /// then the write-frame settings for output groups only.
        /// </summary>
        private IEnumerable<XElement> PrepareDriverGroupData(XElement nodeConfig, DriverConfiguration drvConfig)
        {
            if (drvConfig.GroupList != null && drvConfig.GroupList.Any())
            {
                foreach (DriverGroup drvGroup in drvConfig.GroupList)
                {
                    XElement nodeGroup = new XElement("group");
                    nodeGroup.Add(new XElement("idDrvGroup", drvGroup.IdDriverGroup));
                    // Category, GroupType, InstrumType and WriteFrameInitMode are all exported as
                    // integer enum values.
                    nodeGroup.Add(new XElement("category", Convert.ToInt32(drvGroup.Category)));
                    nodeGroup.Add(new XElement("groupEnable", (drvGroup.Enable == true) ? 1 : 0));
                    // The dependences element is omitted when the group has no dependencies,
                    // because the helper returns null.
                    nodeGroup.Add(PrepareDriverGroupDependencies(nodeGroup, drvGroup));
                    nodeGroup.Add(new XElement("contributive", (drvGroup.Contributive == true) ? 1 : 0));
                    // Unlike dependences, labelDevice is always present, possibly empty.
                    nodeGroup.Add(PrepareDriverGroupLabels(nodeGroup, drvGroup));
                    nodeGroup.Add(new XElement("type", Convert.ToInt32(drvGroup.GroupType)));

                    // Adds zero to four variables elements, one per phase that has variables,
                    // directly under the group.
                    nodeGroup.Add(PrepareDriverGroupVariableData(nodeGroup, drvGroup));

                    // Materialized with ToList before adding; the result is the same as adding the
                    // lazy sequence, since Add enumerates it immediately.
                    nodeGroup.Add(PrepareDriverGroupFrameData(nodeGroup, drvGroup).ToList());
                    nodeGroup.Add(new XElement("instrumtype", Convert.ToInt32(drvGroup.InstrumType)));

                    // writeFrameRefreshTimer and writeFrameInitMode are written only for
                    // DIGITAL_OUT and ANALOGUE_OUT groups. Every other group type leaves them out
                    // even if the properties hold values.
                    if (drvGroup.GroupType == GroupType.DIGITAL_OUT || drvGroup.GroupType == GroupType.ANALOGUE_OUT)
                    {
                        nodeGroup.Add(new XElement("writeFrameRefreshTimer", drvGroup.WriteFrameRefreshTimer));
                        nodeGroup.Add(new XElement("writeFrameInitMode", Convert.ToInt32(drvGroup.WriteFrameInitMode)));
                    }
                    yield return nodeGroup;
                }
            }

            yield break;
        }

        /// <summary>
        /// Wraps each dependency id in its own idDrvGroup element under dependences. Returns null
        /// for a null or empty list, which makes the caller omit the wrapper.
        /// </summary>
        private XElement PrepareDriverGroupDependencies(XElement nodeGroups, DriverGroup drvGroup)
        {
            XElement nodeDependencies = null;

            if (drvGroup.Dependencies != null && drvGroup.Dependencies.Any())
            {
                nodeDependencies = new XElement("dependences");

                foreach (int dependency in drvGroup.Dependencies)
                {
                    XElement nodeDependency = new XElement("idDrvGroup", dependency);
                    nodeDependencies.Add(nodeDependency);
                }
            }
            return nodeDependencies;
        }

        /// <summary>
        /// Superframe entries are written under superframes as frame elements, each with an id,
        /// name, hexadecimal start address and length. Returns null when SuperFrameLst is null or
        /// empty.
        /// </summary>
        private XElement PrepareDriverSuperFrameData(XElement nodeConfig, DriverConfiguration drvConfig)
        {
            XElement nodeSuperframes = null;

            if (drvConfig.SuperFrameLst != null && drvConfig.SuperFrameLst.Any())
            {
                nodeSuperframes = new XElement("superframes");

                foreach (var frame in drvConfig.SuperFrameLst)
                {
                    XElement nodeFrame = new XElement("frame");

                    nodeFrame.Add(new XElement("superframeid", frame.IdDrvSuperFrame));
                    nodeFrame.Add(new XElement("framename", frame.Name));
                    // The start address comes from StartAddressHexGet, so it is written as that
                    // method's string form rather than as a raw number.
                    nodeFrame.Add(new XElement("startadd", frame.StartAddressHexGet()));
                    nodeFrame.Add(new XElement("framelen", frame.Length));

                    nodeSuperframes.Add(nodeFrame);
                }
            }
            return nodeSuperframes;
        }

        /// <summary>
        /// Groups the group's frames by phase into separate frames elements, each beginning with a
        /// phaseid child.
        /// </summary>
        private IEnumerable<XElement> PrepareDriverGroupFrameData(XElement nodeGroups, DriverGroup drvGroup)
        {
            if (drvGroup.FrameLst != null && drvGroup.FrameLst.Any())
            {
                // Only phases 0 through 3 are visited, so a frame whose PhaseId lies outside that
                // range is not exported. For example, frames with PhaseId 0 and 2 give two frames
                // elements, with phaseid 0 and then 2; phases 1 and 3 are skipped because they
                // have no frames.
                for (int phaseId = 0; phaseId <= 3; phaseId++)
                {
                    // The Where query is deferred, so it is evaluated again by both Any and the
                    // foreach below; each run reads the current FrameLst.
                    var framesByPhase = drvGroup.FrameLst.Where(v => v.PhaseId == phaseId);
                    if (framesByPhase.Any())
                    {
                        XElement nodeFrames = new XElement("frames");
                        nodeFrames.Add(new XElement("phaseid", phaseId));

                        if (drvGroup.FrameLst != null)
                        {
                            foreach(var frame in framesByPhase)
                            { 
                                XElement nodeFrame = new XElement("frame");
                                nodeFrame.Add(new XElement("framename", frame.Name));
                                // FrameType is written as eight uppercase hexadecimal digits with
                                // leading zeros; for example, 255 becomes 000000FF.
                                nodeFrame.Add(new XElement("frametype", string.Format("{0:X8}", frame.FrameType)));
                                nodeFrame.Add(new XElement("vars", frame.VarsStr));
                                nodeFrame.Add(new XElement("startadd", frame.StartAddressHexGet()));
                                nodeFrame.Add(new XElement("priority", frame.Priority));
                                // superframeid is written only for a positive id, so an id of zero
                                // or below means the frame is not tied to a superframe and the
                                // element is left out.
                                if (frame.IdDrvSuperFrame > 0) nodeFrame.Add(new XElement("superframeid", frame.IdDrvSuperFrame));

                                nodeFrames.Add(nodeFrame);
                            }
                        }
                        yield return nodeFrames;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Groups the group's variables by PhaseId 0 through 3, the same way frames are grouped,
        /// and yields one variables element per phase that has at least one variable. Variables
        /// with any other PhaseId are not exported.
        /// </summary>
        private IEnumerable<XElement> PrepareDriverGroupVariableData(XElement nodeGroups, DriverGroup drvGroup)
        {
            if (drvGroup.VarList != null && drvGroup.VarList.Any())
            {
                for (int phaseId = 0; phaseId <= 3; phaseId++)
                {
                    // Deferred query, run once by Any and again by the foreach.
                    var varsByPhase = drvGroup.VarList.Where(v => v.PhaseId == phaseId);
                    if (varsByPhase.Any())
                    {
                        XElement nodeVariables = new XElement("variables");
                        nodeVariables.Add(new XElement("phaseid", phaseId));

                        foreach (DriverVar drvVariable in varsByPhase)
                        {
                            XElement nodeVar = new XElement("var");
                            // Names beginning with one of four prefixes are split into two
                            // elements: varname holds only the prefix, and varnameCtrl holds the
                            // full name. For example, "ctrlvar7" gives varname "ctrlvar" and
                            // varnameCtrl "ctrlvar7". All other names go into varname unchanged.
                            // The checks run in order, so the first matching prefix wins.
                            if (drvVariable.Name.StartsWith("ctrlvar"))
                            {
                                nodeVar.Add(new XElement("varname", "ctrlvar"));
                                nodeVar.Add(new XElement("varnameCtrl", drvVariable.Name));
                            }
                            else if (drvVariable.Name.StartsWith("infovar"))
                            {
                                nodeVar.Add(new XElement("varname", "infovar"));
                                nodeVar.Add(new XElement("varnameCtrl", drvVariable.Name));
                            }
                            else if (drvVariable.Name.StartsWith("digitvar"))
                            {
                                nodeVar.Add(new XElement("varname", "digitvar"));
                                nodeVar.Add(new XElement("varnameCtrl", drvVariable.Name));
                            }
                            else if (drvVariable.Name.StartsWith("multivar"))
                            {
                                nodeVar.Add(new XElement("varname", "multivar"));
                                nodeVar.Add(new XElement("varnameCtrl", drvVariable.Name));
                            }
                            else
                            {
                                nodeVar.Add(new XElement("varname", drvVariable.Name));
                            }

                            // The label, unit, type, address, length and function-code elements
                            // are always written. Optional elements such as clonedfrom are added
                            // only when they have a value.
                            nodeVar.Add(new XElement("label", drvVariable.Label));
                            // clonedfrom is emitted only for a non-empty ClonedFromName, so a
                            // variable that was not cloned has no such element.
                            if (!string.IsNullOrEmpty(drvVariable.ClonedFromName))
                                nodeVar.Add(new XElement("clonedfrom", drvVariable.ClonedFromName));
                            nodeVar.Add(new XElement("unit", drvVariable.Unit));
                            nodeVar.Add(new XElement("vartype", Convert.ToInt32(drvVariable.VarType)));
                            nodeVar.Add(new XElement("varoptype", Convert.ToInt32(drvVariable.VarOpType)));
                            

                            nodeVar.Add(new XElement("varadd", drvVariable.AddressHexGet()));
                            nodeVar.Add(new XElement("length", drvVariable.LengthInByte));
                            nodeVar.Add(new XElement("funcProtocolR", Convert.ToInt32(drvVariable.FuncR)));
                            nodeVar.Add(new XElement("funcProtocolW", Convert.ToInt32(drvVariable.FuncW)));

                            // A bitMode block is written only when IsBitMode is set. It holds
                            // isBitMode and a bitModeList with one bitModeRow per row.
                            if (drvVariable.BitMode.IsBitMode)
                            {
                                XElement nodebitMode = new XElement("bitMode");
                                XElement nodebitModeList = new XElement("bitModeList");

                                // XElement writes a boolean as lowercase "true" here, whereas the
                                // enable flags elsewhere are written as 1 or 0.
                                nodebitMode.Add(new XElement("isBitMode", true));
                                foreach (var row in drvVariable.BitMode.Rows)
                                {
                                    XElement nodebitModeRow = new XElement("bitModeRow");
                                    nodebitModeRow.Add(new XElement("bit", row.Bit));
                                    nodebitModeRow.Add(new XElement("name", row.Name));
                                    nodebitModeRow.Add(new XElement("labelOff", row.LabelOff));
                                    nodebitModeRow.Add(new XElement("labelOn", row.LabelOn));
                                    nodebitModeRow.Add(new XElement("makeSignal", row.MakeSignal));
                                    nodebitModeList.Add(nodebitModeRow);
                                }
                                nodebitMode.Add(nodebitModeList);
                                nodeVar.Add(nodebitMode);
                            }

                            // A NONE swap combination leaves out the swap element entirely.
                            // Otherwise the element holds one swapComb entry per flag that is set.
                            if (drvVariable.SwapComb != SwapTypeBit.NONE)
                            {
                                List<XElement> swap = new List<XElement>();
                                // Flags map to codes: SWAP16 to 0, SWAP32 to 1 and SWAP64 to 2.
                                // For example, SWAP16 combined with SWAP64 gives two swapComb
                                // children, with values 0 and then 2, in that order.
                                if (drvVariable.SwapComb.HasFlag(SwapTypeBit.SWAP16))
                                    swap.Add(new XElement("swapComb", 0));

                                if (drvVariable.SwapComb.HasFlag(SwapTypeBit.SWAP32))
                                    swap.Add(new XElement("swapComb", 1));

                                if (drvVariable.SwapComb.HasFlag(SwapTypeBit.SWAP64))
                                    swap.Add(new XElement("swapComb", 2));

                                // Passing the list as content adds each swapComb element as a
                                // child of swap.
                                nodeVar.Add(new XElement("swap", swap));
                            }

                            if (!string.IsNullOrEmpty(drvVariable.ControlVariableName))
                            {
                                nodeVar.Add(new XElement("ctrlVarname", drvVariable.ControlVariableName));
                            }

                            // The scale block always has seven children in a fixed order: offset,
                            // offset2, m1, m2, d1, d2 and exp. Each holds the numeric value from
                            // Formula, plus a scaleVarname taken from FormulaVar when that name is
                            // non-empty. Element lookups by name work because exactly one scale
                            // element and one child of each name are added.
                            nodeVar.Add(new XElement("scale"));
                            nodeVar.Element("scale").Add(new XElement("offset"));
                            nodeVar.Element("scale").Element("offset").Add(new XElement("value", drvVariable.Formula.Offset));
                            // A scaleVarname appears next to the numeric value rather than
                            // replacing it, so both are present when a variable-driven term is
                            // set.
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Offset))
                            {
                                nodeVar.Element("scale").Element("offset").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Offset));
                            }

                            nodeVar.Element("scale").Add(new XElement("offset2"));
                            nodeVar.Element("scale").Element("offset2").Add(new XElement("value", drvVariable.Formula.Offset2));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Offset2))
                            {
                                nodeVar.Element("scale").Element("offset2").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Offset2));
                            }

                            nodeVar.Element("scale").Add(new XElement("m1"));
                            nodeVar.Element("scale").Element("m1").Add(new XElement("value", drvVariable.Formula.Multiplier1));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Multiplier1))
                            {
                                nodeVar.Element("scale").Element("m1").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Multiplier1));
                            }

                            nodeVar.Element("scale").Add(new XElement("m2"));
                            nodeVar.Element("scale").Element("m2").Add(new XElement("value", drvVariable.Formula.Multiplier2));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Multiplier2))
                            {
                                nodeVar.Element("scale").Element("m2").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Multiplier2));
                            }

                            nodeVar.Element("scale").Add(new XElement("d1"));
                            nodeVar.Element("scale").Element("d1").Add(new XElement("value", drvVariable.Formula.Divisor1));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Divisor1))
                            {
                                nodeVar.Element("scale").Element("d1").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Divisor1));
                            }

                            nodeVar.Element("scale").Add(new XElement("d2"));
                            nodeVar.Element("scale").Element("d2").Add(new XElement("value", drvVariable.Formula.Divisor2));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Divisor2))
                            {
                                nodeVar.Element("scale").Element("d2").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Divisor2));
                            }

                            nodeVar.Element("scale").Add(new XElement("exp"));
                            nodeVar.Element("scale").Element("exp").Add(new XElement("value", drvVariable.Formula.Exponent));
                            if (!string.IsNullOrEmpty(drvVariable.FormulaVar.Exponent))
                            {
                                nodeVar.Element("scale").Element("exp").Add(new XElement("scaleVarname", drvVariable.FormulaVar.Exponent));
                            }

                            // cfgValue is omitted when the variable has no rules, because the
                            // helper returns null.
                            nodeVar.Add(PrepareDriverGroupVariableCfgValueData(nodeVar, drvVariable));

                            nodeVar.Add(new XElement("system", Convert.ToInt32(drvVariable.System)));
                            nodeVar.Add(new XElement("priority", Convert.ToInt32(drvVariable.Priority)));

                            // A timer of zero or less is written as an empty timer element rather
                            // than being left out.
                            if (drvVariable.Timer > 0)
                            {
                                nodeVar.Add(new XElement("timer", drvVariable.Timer));
                            }
                            else
                            {
                                nodeVar.Add(new XElement("timer", null));
                            }
                            nodeVar.Add(new XElement("defuse", drvVariable.Defuse));
                            nodeVar.Add(new XElement("blockadd", drvVariable.BlockAddress));
                            nodeVar.Add(new XElement("storage", Convert.ToInt32(drvVariable.Storage)));
                            nodeVar.Add(new XElement("weight", drvVariable.Weight));
                            nodeVar.Add(new XElement("bindtype", Convert.ToInt32(drvVariable.BindType)));
                            // Each limit is written only when it is strictly positive, so zero and
                            // negative values are both omitted. For example, a MinValue of -5
                            // produces no minvalue element.
                            if (drvVariable.Limits.Overflow > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("overflow", drvVariable.Limits.Overflow));
                            }
                            if (drvVariable.Limits.Underflow > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("underflow", drvVariable.Limits.Underflow));
                            }
                            if (drvVariable.Limits.MaxValue > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("maxvalue", drvVariable.Limits.MaxValue));
                            }
                            if (drvVariable.Limits.MinValue > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("minvalue", drvVariable.Limits.MinValue));
                            }
                            if (drvVariable.Limits.ErrValue > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("errvalue", drvVariable.Limits.ErrValue));
                            }
                            if (drvVariable.Limits.Rollover > decimal.Zero)
                            {
                                nodeVar.Add(new XElement("rollover", drvVariable.Limits.Rollover));
                            }

                            // Digital position and warnings are exported only for Digital and
                            // MultiState variables. Other families never write them, whatever
                            // their properties hold.
                            if (drvVariable.VarFamily == FENTATIA.ObjectModel.ModbusDriverEditor.Common.VariableFamilyEnum.Digital ||
                                drvVariable.VarFamily == FENTATIA.ObjectModel.ModbusDriverEditor.Common.VariableFamilyEnum.MultiState)
                            {
                                // A DigitalPosition of -1 means no position, and then both
                                // digitalPos and digitalBitfieldLabel are skipped together.
                                if (drvVariable.DigitalPosition != -1)
                                {
                                    nodeVar.Add(new XElement("digitalPos", drvVariable.DigitalPosition));
                                    nodeVar.Add(new XElement("digitalBitfieldLabel", drvVariable.DigitalBitfieldLabel));
                                }

                                // The null and Any checks here stop an empty digitWarns element
                                // from being added, since the helper always returns an element.
                                if (drvVariable.DigitalWarnings != null)
                                {
                                    if (drvVariable.DigitalWarnings.Any())
                                    {
                                        nodeVar.Add(PrepareDriverGroupVariableDigitalWarningsData(nodeVar, drvVariable));
                                    }
                                }
                            }

                            // initValue is added last and only when InitialValue is non-empty.
                            if (!string.IsNullOrEmpty(drvVariable.InitialValue))
                            {
                                nodeVar.Add(new XElement("initValue", drvVariable.InitialValue));
                            }

                            nodeVariables.Add(nodeVar);
                        }
                        yield return nodeVariables;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Always returns a digitWarns element, containing one warn entry with a language id and
        /// description per warning. It is empty when DigitalWarnings is null or empty. It is typed
        /// as object, which Add accepts as content.
        /// </summary>
        private object PrepareDriverGroupVariableDigitalWarningsData(XElement nodeVar, DriverVar drvVariable)
        {
            XElement nodeVariableDigitWarns = new XElement("digitWarns");
            if (drvVariable.DigitalWarnings != null && drvVariable.DigitalWarnings.Any())
            {
                foreach (DriverLabel driverDigitalWarning in drvVariable.DigitalWarnings)
                {
                    XElement nodeVariableDigitWarn = new XElement("warn",
                                                                    new XElement("langid", driverDigitalWarning.Lang),
                                                                    new XElement("langDesc", driverDigitalWarning.Desc)
                                                                 );
                    nodeVariableDigitWarns.Add(nodeVariableDigitWarn);
                }
            }
            return nodeVariableDigitWarns;
        }

        /// <summary>
        /// Returns a cfgValue element with one rules child per rule, or null when Rules is null or
        /// empty, in which case the caller's Add omits it.
        /// </summary>
        private object PrepareDriverGroupVariableCfgValueData(XElement nodeVar, DriverVar drvVariable)
        {
            XElement nodeVariableCfgValue = null;

            if (drvVariable.Rules != null && drvVariable.Rules.Any())
            {
                nodeVariableCfgValue = new XElement("cfgValue");

                foreach (DriverVarRules rule in drvVariable.Rules)
                {
                    XElement nodeVariableCfgValueRule = new XElement("rules");
                    nodeVariableCfgValueRule.Add(new XElement("type", rule.CfgType));
                    nodeVariableCfgValueRule.Add(new XElement("value", rule.Value));
                    nodeVariableCfgValueRule.Add(new XElement("type2", rule.CfgType2));
                    // value2 is written only when strictly positive, so a zero or negative Value2
                    // is dropped, while type2 is always written.
                    if (rule.Value2 > decimal.Zero)
                    {
                        nodeVariableCfgValueRule.Add(new XElement("value2", rule.Value2));
                    }
                    // value_VMUC is written only when the nullable has a value, so a value of zero
                    // is still exported, unlike value2.
                    if (rule.VmucValue.HasValue)
                    {
                        nodeVariableCfgValueRule.Add(new XElement("value_VMUC", rule.VmucValue.Value));
                    }
                    nodeVariableCfgValueRule.Add(new XElement("postformula", rule.PostFormula));

                    nodeVariableCfgValue.Add(nodeVariableCfgValueRule);
                }
            }

            // Null here means there are no rules, not a failure.
            return nodeVariableCfgValue;
        }

        /// <summary>
        /// Always returns a labelDevice element, with one lang entry, holding a language id and
        /// description, per device label. It is empty when DeviceLabels is null or empty.
        /// </summary>
        private XElement PrepareDriverGroupLabels(XElement nodeGroups, DriverGroup drvGroup)
        {
            XElement nodeLabel = new XElement("labelDevice");

            if (drvGroup.DeviceLabels != null && drvGroup.DeviceLabels.Any())
            {
                foreach (DriverLabel driverDeviceLabel in drvGroup.DeviceLabels)
                {
                    XElement nodeLang = new XElement("lang",
                                            new XElement("langid", driverDeviceLabel.Lang),
                                            new XElement("langDesc", driverDeviceLabel.Desc)
                                        );
                    nodeLabel.Add(nodeLang);
                }
            }

            return nodeLabel;
        }

        /// <summary>
        /// Always emits the general section with every field in a fixed order. Enum fields are
        /// written as integers, and the three optional texts are written as empty elements when
        /// they are null or empty.
        /// </summary>
        private XElement PrepareDriverGeneralData(DriverItem driverItem)
        {
            XElement nodeGeneral = new XElement("general");


            nodeGeneral.Add(new XElement("driver_id", driverItem.IdDriver));
            nodeGeneral.Add(new XElement("name", driverItem.Name));
            nodeGeneral.Add(new XElement("brand", driverItem.Brand));
            nodeGeneral.Add(new XElement("driver_version", driverItem.Version));
            nodeGeneral.Add(new XElement("protocol", Convert.ToInt32(driverItem.Protocol)));
            // instrum is filled from driverItem.Name, so it always carries the same text as the
            // name element.
            nodeGeneral.Add(new XElement("instrum", driverItem.Name));
            nodeGeneral.Add(new XElement("instrum_code", driverItem.InstrumCode));
            nodeGeneral.Add(new XElement("data_max_size", driverItem.DataMaxSize));
            // Null content yields an empty element, so a missing extra option still produces an
            // element with no text.
            nodeGeneral.Add(new XElement("extraoption1", String.IsNullOrEmpty(driverItem.ExtraOption1) ? null : driverItem.ExtraOption1));
            nodeGeneral.Add(new XElement("extraoption2", String.IsNullOrEmpty(driverItem.ExtraOption2) ? null : driverItem.ExtraOption2));
            nodeGeneral.Add(new XElement("notes", String.IsNullOrEmpty(driverItem.Notes) ? null : driverItem.Notes));
            nodeGeneral.Add(new XElement("imgsmall", driverItem.ImageSmallName));
            nodeGeneral.Add(new XElement("imgbig", driverItem.ImageBigName));
            nodeGeneral.Add(new XElement("autoscan", driverItem.Autoscan));
            nodeGeneral.Add(new XElement("code_address", driverItem.CodeAddress));
            nodeGeneral.Add(new XElement("errskipthres", driverItem.ErrSkipThres));
            nodeGeneral.Add(new XElement("errskipcount", driverItem.ErrSkipCount));
            nodeGeneral.Add(new XElement("driver_date", driverItem.DriverDate));
            nodeGeneral.Add(new XElement("idtypelabel", Convert.ToInt32(driverItem.IdTypeLabel)));
            nodeGeneral.Add(new XElement("addresstype", Convert.ToInt32(driverItem.AddressType)));
            nodeGeneral.Add(new XElement("slvaddrtype", Convert.ToInt32(driverItem.SlaveAddressType)));
            // Source is written by its ToString form, not as an integer like the other enum
            // fields, so a null Source makes the export fail and ExportDriver returns null.
            nodeGeneral.Add(new XElement("source", driverItem.Source.ToString()));

            return nodeGeneral;
        }
	}
}
