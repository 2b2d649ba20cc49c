using GARTENO.Model.Interfaces.Configuration;

namespace GARTENO.Model.Configuration
{
    /// <summary>
    /// Access to the current configuration and to the protocol lists the XML driver works on.
    /// </summary>
    public static class ConfigurationHelper
    {
        internal static IConfiguration ConfigInstance => Configuration.Instance;

        public static class XmlDriver
        {
            /// <summary>
            /// Protocols whose ranges become Em24 variables.
            /// </summary>
            public static readonly string[] Em24Protocols =
            {
                SystemNames.Protocols.Em24.Analog,
                SystemNames.Protocols.Em24.Counter,
            };

            /// <summary>
            /// Protocols whose ranges become formula variables.
            /// </summary>
            public static readonly string[] FormulaProtocols =
            {
                SystemNames.Protocols.Analink.Standard,
                SystemNames.Protocols.Analink.NoPresence,
                SystemNames.Protocols.Bcd.Standard,
                SystemNames.Protocols.Bcd.WithMux,
                SystemNames.Protocols.EightBit.Standard,
                SystemNames.Protocols.EightBit.WithMux,
            };
        }
    }
}
