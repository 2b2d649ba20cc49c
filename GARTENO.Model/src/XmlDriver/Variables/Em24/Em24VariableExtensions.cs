/*
 * Em24-specific layer over BaseVariableExtensions: each operation first runs the base version and
 * then handles the Em24 fields (name, variable type, address and the three measure settings). For
 * publishing, RequiresSubType and RequiresMeasureRange decide which measure fields are mandatory.
 * ToProtocolString maps a VarTypes value to its protocol identifier string.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    using Interfaces.XmlDriver;

    public static class Em24VariableExtensions
    {
        //
        // Variables Settings
        //

        // Initializers

        public static void Reset(this IEm24Variable variable)
        {
            if (variable == null)
            {
                return;
            }

            // Base fields are reset first. Then the Em24 fields are set to an empty name, address
            // 0 and None everywhere else.
            BaseVariableExtensions.Reset(variable);

            variable.Em24Name = string.Empty;

            variable.VarType = VarTypes.None;

            variable.Address = 0;

            variable.MeasureType = MeasureTypes.None;
            variable.MeasureSubType = MeasureSubTypes.None;
            variable.MeasureRange = MeasureRanges.None;
        }

        // Updaters

        public static void CopyFrom(this IEm24Variable variable, IEm24Variable otherVariable)
        {
            if (variable == null || otherVariable == null)
            {
                return;
            }

            // Copying onto itself is skipped; this is a reference comparison because both operands
            // are interface-typed.
            if (variable == otherVariable)
            {
                return;
            }

            BaseVariableExtensions.CopyFrom(variable, otherVariable);
            
            variable.Em24Name = otherVariable.Em24Name;

            variable.VarType = otherVariable.VarType;

            variable.Address = otherVariable.Address;

            variable.MeasureType = otherVariable.MeasureType;
            variable.MeasureSubType = otherVariable.MeasureSubType;
            variable.MeasureRange = otherVariable.MeasureRange;
        }


        //
        // Variables Checkers
        //

        public static bool RequiresSubType(this IEm24Variable em24var)
        {
            // Every measure type except Hz and Ph needs a subtype; a null variable needs nothing.
            return em24var != null 
                   && em24var.MeasureType != MeasureTypes.Hz 
                   && em24var.MeasureType != MeasureTypes.Ph;
        }

        public static bool RequiresMeasureRange(this IEm24Variable em24var)
        {
            // A measure range is needed only for VarTypes.Variable, and even then not for PF, Hz
            // or Ph. Counters never need one.
            return em24var != null 
                   && em24var.VarType == VarTypes.Variable 
                   && em24var.MeasureType != MeasureTypes.PF 
                   && em24var.MeasureType != MeasureTypes.Hz 
                   && em24var.MeasureType != MeasureTypes.Ph;
        }

        public static bool CanBePublished(this IEm24Variable variable)
        {
            if (variable == null)
            {
                return false;
            }

            // Starts from the base check and ANDs in each Em24 condition, so any one missing field
            // makes the result false. For example, a Variable with MeasureType Hz needs neither a
            // subtype nor a range, while a Variable with PF still needs a subtype.
            var result = BaseVariableExtensions.CanBePublished(variable);

            result &= !string.IsNullOrEmpty(variable.Em24Name);
            result &= variable.VarType != VarTypes.None;
            result &= variable.MeasureType != MeasureTypes.None;
            if (RequiresSubType(variable))
            {
                result &= variable.MeasureSubType != MeasureSubTypes.None;
            }

            if (RequiresMeasureRange(variable))
            {
                result &= variable.MeasureRange != MeasureRanges.None;
            }
            
            return result;
        }


        //
        // Variables Hashers
        //

        public static int CalculateHashCode(this IEm24Variable variable)
        {
            if (variable == null)
            {
                return 0;
            }
            
            // Continues the base hash with the same multiply-by-130 fold; a null Em24Name
            // contributes 0.
            var hash = BaseVariableExtensions.CalculateHashCode(variable);

            hash = (130 * hash) + (variable.Em24Name?.GetHashCode() ?? 0);
            hash = (130 * hash) + variable.VarType.GetHashCode();
            hash = (130 * hash) + variable.Address.GetHashCode();
            hash = (130 * hash) + variable.MeasureType.GetHashCode();
            hash = (130 * hash) + variable.MeasureSubType.GetHashCode();
            hash = (130 * hash) + variable.MeasureRange.GetHashCode();

            return hash;
        }


        public static bool EqualTo(this IEm24Variable variable, IEm24Variable otherVariable)
        {
            if (ReferenceEquals(variable, otherVariable))
            {
                return true;
            }

            if ((variable == null) ^ (otherVariable == null))
            {
                return false;
            }

            // The base comparison runs first and short-circuits, so the Em24 fields are compared
            // only when the shared fields match.
            return BaseVariableExtensions.EqualTo(variable, otherVariable)
                   && variable.Em24Name == otherVariable.Em24Name
                   && variable.VarType == otherVariable.VarType
                   && variable.Address == otherVariable.Address
                   && variable.MeasureType == otherVariable.MeasureType
                   && variable.MeasureSubType == otherVariable.MeasureSubType
                   && variable.MeasureRange == otherVariable.MeasureRange;
        }


        //
        // Converters
        //

        // To Protocol String
        public static string ToProtocolString(this VarTypes varType)
        {
            // Only Variable and Counter have a protocol; any other value, including None, yields
            // an empty string.
            switch (varType)
            {
                case VarTypes.Variable:
                    return "GARTENO.Model.Protocols.Em24.Analog";
                case VarTypes.Counter:
                    return "GARTENO.Model.Protocols.Em24.Counter";
                default:
                    return string.Empty;
            }
        }
    }
}
