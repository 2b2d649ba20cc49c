/*
 * Supplies the channel protocols through a replaceable singleton. Instance yields a test instance
 * when one is set, otherwise the shared default, so protocols populated through the default
 * persist for every caller. PopulateProtocols fills the set with thirteen protocol objects on its
 * first call, and later calls reuse them; before that, both lookups return null. Protocols are
 * found by SystemName, so AnalinkNoPresenceProtocol, which overrides only its name, can be found
 * separately from AnalinkProtocol.
 */
using System.Collections.Generic;
using System.Linq;

using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Channels.Protocols;
using GARTENO.Model.Channels.Protocols.System;

namespace GARTENO.Model.Channels
{
    internal class ProtocolFactory : IProtocolFactory
    {
        #region Singleton

        protected ProtocolFactory() { }

        public static readonly IProtocolFactory DefaultInstance = new ProtocolFactory();

        private static IProtocolFactory _protocolFactory;

        /// <summary>
        /// Setting null makes Instance return DefaultInstance again on its next read.
        /// </summary>
        internal static void SetTestingInstance(IProtocolFactory newInstance)
        {
            _protocolFactory = newInstance;
        }

        public static IProtocolFactory Instance
        {
            get
            {
                if (_protocolFactory == null) _protocolFactory = DefaultInstance;
                return _protocolFactory;
            }
        }

        #endregion Singleton

        #region IProtocolFactory

        protected HashSet<IChannelProtocol> _protocols; // Hidden from the interface -> un-mockable
        /// <summary>
        /// Each call returns a new read-only list copied from the set, so callers cannot change the
        /// cached protocols through it.
        /// </summary>
        public IReadOnlyList<IChannelProtocol> PopulateProtocols()
        {
            if (_protocols == null)
            {
                _protocols = new HashSet<IChannelProtocol>()
                {
                    new AnalinkNoPresenceProtocol(),
                    new AnalinkProtocol(),
                    new BcdMuxProtocol(),
                    new BcdProtocol(),
                    new EightBitMuxProtocol(),
                    new EightBitProtocol(),
                    new Em24AlarmProtocol(),
                    new Em24AnalogProtocol(),
                    new Em24CounterProtocol(),
                    new NoProtocol(),
                    new SystemProtocolMux(),
                    new SystemProtocolCounterMux(),
                    new SystemProtocolSync(),
                };

            }
            
            return this.GetImplementedProtocols(); // call Getter()
        }

        public IReadOnlyList<IChannelProtocol> GetImplementedProtocols()
        {
            var implementedProtocols = _protocols;
            if (implementedProtocols == null) return null;                
            return implementedProtocols.ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns null for an unknown name or before PopulateProtocols has run.
        /// </summary>
        public IChannelProtocol GetProtocol(string systemName)
        {
            var protocols = _protocols;
            if (protocols == null) return null;
            return protocols.Where(x => x.SystemName == systemName).FirstOrDefault();
        }

        #endregion IProtocolFactory       
    }
}
