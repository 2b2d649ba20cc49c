/*
 * Keeps a registry of the channel options, one instance of each, built the first time
 * PopulateOptions is called. Instance returns the replacement set through SetTestingInstance, or
 * DefaultInstance if none was set. GetImplementedOptions and GetOption return null until
 * PopulateOptions has run, so that call must come first.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Options;

namespace GARTENO.Model.Management
{
    internal class OptionFactory : IOptionFactory
    {
        public static readonly IOptionFactory DefaultInstance = new OptionFactory();

        private static IOptionFactory _optionFactory;
        /// <summary>
        /// Passing null makes the next Instance read fall back to DefaultInstance.
        /// </summary>
        internal static void SetTestingInstance(IOptionFactory newInstance)
        {
            _optionFactory = newInstance;
        }
        public static IOptionFactory Instance
        {
            get
            {
                if (_optionFactory == null)
                {
                    _optionFactory = DefaultInstance;
                }

                return _optionFactory;
            }
        }

        protected OptionFactory() { }

        protected HashSet<IChannelOption> _options;

        public IReadOnlyList<IChannelOption> PopulateOptions()
        {
            // Later calls reuse the same option objects instead of creating new ones.
            if (_options == null)
            {
                _options = new HashSet<IChannelOption>();

                // Outputs Options
                _options.Add(new SetOutputOption());

                // Inputs Options
                _options.Add(new DoubleScanOption());
                _options.Add(new SplitIO_Option());

                // Both Options
                _options.Add(new FormulaOption());
            }

            return GetImplementedOptions();
        }

        public IReadOnlyList<IChannelOption> GetImplementedOptions()
        {
            // Returns a new read-only list in HashSet enumeration order, or null before the set
            // has been filled.
            return _options?.ToList().AsReadOnly();
        }
        
        public IChannelOption GetOption(string systemName)
        {
            // Exact, case-sensitive match. Null is returned when no option matches or the set has
            // not been filled yet.
            return _options?.Where(x => x.SystemName == systemName).FirstOrDefault();
        }
    }
}
