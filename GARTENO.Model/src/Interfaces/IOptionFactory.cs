/*
 * Supplies channel options: a populated list, the implemented list, and lookup by system name.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IOptionFactory
    {
        IReadOnlyList<IChannelOption> PopulateOptions();
        IReadOnlyList<IChannelOption> GetImplementedOptions();
        IChannelOption GetOption(string systemName);
    }
}
