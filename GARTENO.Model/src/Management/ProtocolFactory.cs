/*
 * Keeps a registry of thirteen channel protocols, including NoProtocol and three system protocols,
 * created the first time PopulateProtocols is called and shared by every later lookup. Instance
 * returns the replacement set through SetTestingInstance, or DefaultInstance if none was set.
 * GetImplementedProtocols and GetProtocol return null until PopulateProtocols has run, so that
 * call must come first.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Protocols;
using GARTENO.Model.Management.Protocols.System;

namespace GARTENO.Model.Management
{
    internal class ProtocolFactory : IProtocolFactory
    {
        public static readonly IProtocolFactory DefaultInstance = new ProtocolFactory();

        private static IProtocolFactory _protocolFactory;
        /// <summary>
        /// Passing null makes the next Instance read fall back to DefaultInstance.
        /// </summary>
        internal static void SetTestingInstance(IProtocolFactory newInstance)
        {
            _protocolFactory = newInstance;
        }
        public static IProtocolFactory Instance
        {
            get
            {
                if (_protocolFactory == null)
                {
                    _protocolFactory = DefaultInstance;
                }

                return _protocolFactory;
            }
        }

        protected ProtocolFactory() { }

        protected HashSet<IChannelProtocol> _protocols;

        public IReadOnlyList<IChannelProtocol> PopulateProtocols()
        {
            if (_protocols == null)
            {
                // Each protocol exists once, so its rules and actions are built once and shared by
                // every caller.
                _protocols = new HashSet<IChannelProtocol>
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
                    new SystemProtocolSync()
                };
            }
            
            return GetImplementedProtocols();
        }

        public IReadOnlyList<IChannelProtocol> GetImplementedProtocols()
        {
            // Returns a new read-only list in HashSet enumeration order, or null before the set
            // has been filled.
            return _protocols?.ToList().AsReadOnly();
        }

        public IChannelProtocol GetProtocol(string systemName)
        {
            // Exact match on system name. Null is returned when nothing matches or the set has not
            // been filled yet.
            return _protocols?.Where(x => x.SystemName == systemName).FirstOrDefault();
        }
    }
}
