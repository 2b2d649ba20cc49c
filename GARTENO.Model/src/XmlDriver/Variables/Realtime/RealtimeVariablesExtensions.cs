/*
 * Realtime word and bit variables and their extension helpers. The helpers follow the same reset,
 * copy, hash and equality pattern as the other variable kinds, but with no base layer. The two
 * classes only hold properties and their constructors do nothing, so a new instance starts
 * unpublished with null fields until Reset is called. Reset sets only IsPublished and VarName and
 * leaves Identifier untouched.
 */
namespace GARTENO.Model.XmlDriver.Variables.Realtime
{
    using Interfaces.Channels;
    using Interfaces.XmlDriver;
    using Channels;

    public static class RealtimeWordVariableExtensions
    {
        public static void Reset(this IRealtimeWordVariable variable)
        {
            if (variable == null)
            {
                return;
            }

            variable.IsPublished = true;
            variable.VarName = null;
        }

        public static void CopyFrom(this IRealtimeWordVariable variable, IRealtimeWordVariable otherVariable)
        {
            if (variable == null || otherVariable == null)
            {
                return;
            }

            if (variable == otherVariable)
            {
                return;
            }

            // The identifier is taken through GetCopy instead of by assigning the source
            // reference; a null identifier stays null.
            variable.IsPublished = otherVariable.IsPublished;
            variable.VarName = otherVariable.VarName;
            variable.Identifier = otherVariable.Identifier?.GetCopy();
        }

        public static int CalculateHashCode(this IRealtimeWordVariable variable)
        {
            if (variable == null)
            {
                return 0;
            }

            // Same fold as the other hashers: seed 27, then hash = 130 * hash + fieldHash. At the
            // first step true adds 1 and false adds 0.
            var hash = 27;

            hash = (130 * hash) + variable.IsPublished.GetHashCode();
            hash = (130 * hash) + (variable.VarName?.GetHashCode() ?? 0);
            hash = (130 * hash) + (variable.Identifier?.GetHashCode() ?? 0);

            return hash;
        }

        public static bool EqualTo(this IRealtimeWordVariable variable, IRealtimeWordVariable otherVariable)
        {
            if (ReferenceEquals(variable, otherVariable))
            {
                return true;
            }

            if ((variable == null) ^ (otherVariable == null))
            {
                return false;
            }

            // Identifier is compared through its EqualTo extension, not by reference.
            return variable.IsPublished == otherVariable.IsPublished
                   && variable.VarName == otherVariable.VarName 
                   && variable.Identifier.EqualTo(otherVariable.Identifier);
        }

        public static string GroupPairString(this IRealtimeWordVariable variable)
        {
            // A variable without an identifier yields an empty string.
            if (variable?.Identifier == null)
            {
                return string.Empty;
            }

            var letter1 = variable.Identifier.GroupName;
            // Interpolation evaluates letter1 before the increment, so the text is the group name,
            // a hyphen, then its successor under ++. The ++ reassigns only the local, not
            // Identifier.GroupName.
            return $"{letter1}-{++letter1}";
        }
    }

    public class RealtimeWordVariable : IRealtimeWordVariable
    {
        public bool IsPublished { get; set; }

        public string VarName { get; set; }

        public IChannelIdentifier Identifier { get; set; }
    }
    



    public static class RealtimeBitVariableExtensions
    {
        /// <summary>
        /// Same defaults as the word variant: published, no name, identifier untouched.
        /// </summary>
        public static void Reset(this IRealtimeBitVariable variable)
        {
            if (variable == null)
            {
                return;
            }

            variable.IsPublished = true;
            variable.VarName = null;
        }

        public static void CopyFrom(this IRealtimeBitVariable variable, IRealtimeBitVariable otherVariable)
        {
            if (variable == null || otherVariable == null)
            {
                return;
            }

            if (variable == otherVariable)
            {
                return;
            }

            // As with the word variant there is no base layer, so every field of the bit variable
            // is assigned here.
            variable.IsPublished = otherVariable.IsPublished;
            variable.VarName = otherVariable.VarName;
            variable.Identifier = otherVariable.Identifier?.GetCopy();
        }

        public static int CalculateHashCode(this IRealtimeBitVariable variable)
        {
            if (variable == null)
            {
                return 0;
            }

            var hash = 27;

            hash = (130 * hash) + variable.IsPublished.GetHashCode();
            hash = (130 * hash) + (variable.VarName?.GetHashCode() ?? 0);
            hash = (130 * hash) + (variable.Identifier?.GetHashCode() ?? 0);

            return hash;
        }

        public static bool EqualTo(this IRealtimeBitVariable variable, IRealtimeBitVariable otherVariable)
        {
            if (ReferenceEquals(variable, otherVariable))
            {
                return true;
            }

            if ((variable == null) ^ (otherVariable == null))
            {
                return false;
            }

            // Mirrors the word variant's equality; keep it in step with CalculateHashCode when
            // fields are added.
            return variable.IsPublished == otherVariable.IsPublished
                && variable.VarName == otherVariable.VarName
                && variable.Identifier.EqualTo(otherVariable.Identifier);
        }
    }

    public class RealtimeBitVariable : IRealtimeBitVariable
    {
        public bool IsPublished { get; set; }

        public string VarName { get; set; }

        public IChannelIdentifier Identifier { get; set; }
    }
}
