/*
 * Saved form of one realtime bit variable: a publish flag, its name and the channel identifier it
 * is bound to.
 */
namespace GARTENO.Model.Serialization.V1.XmlDriver
{
    internal class RealtimeBitVariableSerializer
    {
        public bool IsPublished { get; set; }
        public string VarName { get; set; }
        public ChannelIdentifierSerializer Identifier { get; set; }
    }
}
