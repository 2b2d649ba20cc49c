/*
 * Configuration map entry whose only constructor passes zero for both base constructor arguments.
 */
using System.Linq.Expressions;

namespace GARTENO.Model.Modbus.ConfigurationMap
{
    internal class BitFlagEntry : MapEntry
    {
        public BitFlagEntry()            
            : base(0, 0)
        {
                
        }
    }
}
