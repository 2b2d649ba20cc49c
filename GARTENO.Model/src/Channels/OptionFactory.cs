/*
 * Supplies the channel options through a replaceable singleton. Instance returns a test instance
 * when one was set, otherwise the shared default. The option set stays null until PopulateOptions
 * fills it once, and until then both lookups return null. Each call to GetImplementedOptions
 * returns a fresh read-only list over the current set.
 */
using System.Collections.Generic;
using System.Linq;

using GARTENO.Model;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Channels.Options;

namespace GARTENO.Model.Channels
{
    internal class OptionFactory : IOptionFactory
    {
        #region Singleton

        protected OptionFactory() { }

        public static readonly IOptionFactory DefaultInstance = new OptionFactory();

        private static IOptionFactory _optionFactory;

        /// <summary>
        /// Passing null makes Instance fall back to DefaultInstance on its next read.
        /// </summary>
        internal static void SetTestingInstance(IOptionFactory newInstance)
        {
            _optionFactory = newInstance;
        }

        public static IOptionFactory Instance
        {
            get
            {
                if (_optionFactory == null) _optionFactory = DefaultInstance;
                return _optionFactory;
            }
        }

        #endregion Singleton

        #region IOptionFactory

        protected HashSet<IChannelOption> _options; // Hidden from the interface -> un-mockable
        public IReadOnlyList<IChannelOption> PopulateOptions()
        {
            if (_options == null)
            {
                _options = new HashSet<IChannelOption>()
                {
                    new SetOutputOption(),
                    new DoubleScanOption(),
                    new SplitIO_Option(),
                    new FormulaOption(),
                };
            }

            // Later calls reuse the existing set and only rebuild the returned list.
            return this.GetImplementedOptions(); // call Getter()
        }

        public IReadOnlyList<IChannelOption> GetImplementedOptions()
        {
            var implementedOptions = _options;
            if (implementedOptions == null) return null;
            return implementedOptions.ToList().AsReadOnly();
        }

        public IChannelOption GetOption(string systemName)
        {
            var options = _options;
            if (options == null) return null;
            // Returns null for an unknown name; if several options share a name, the one returned
            // depends on the set's enumeration order.
            return options.Where(x => x.SystemName == systemName).FirstOrDefault();
        }

        #endregion IOptionFactory       
    }
}
