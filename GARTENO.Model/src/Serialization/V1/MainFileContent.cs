/*
 * Top-level object of a version 1 saved file: it groups the formula list with the channel manager,
 * port, user settings, driver and version sections into a single graph.
 */
using System.Collections.Generic;
using GARTENO.Model.Serialization.V1.CustomFormula;

namespace GARTENO.Model.Serialization.V1
{
    internal class MainFileContent
    {
        public const int SerializerVersion = 1;

        public int Version { get; set; }
        public IEnumerable<FormulaSerializer> FormulaSerializer { get; set; }
        public ChannelManagerSerializer ManagerSerializer { get; set; }
        public PortSettingsSerializer PortSerializer { get; set; }
        public UserSettingsSerializer SettingsSerializer { get; set; }
        public XmlDriverSerializer XmlDriverSerializer { get; set; }
        public VersionInfoSerializer VersionSerializer { get; set; }

        /// <summary>
        /// Stamps every new instance with version 1, so if the code that fills it leaves Version
        /// unset, it reads 1 rather than 0.
        /// </summary>
        public MainFileContent()
        {
            Version = SerializerVersion;
        }
    }
}
