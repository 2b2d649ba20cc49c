/*
 * Builds channel options, lists the implemented ones, and looks one up by system name.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IOptionFactory {
        IReadOnlyList<IChannelOption> PopulateOptions();
        IReadOnlyList<IChannelOption> GetImplementedOptions();

        IChannelOption GetOption(string systemName);
    }
}
