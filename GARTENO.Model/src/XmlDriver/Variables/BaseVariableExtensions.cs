/*
 * Shared behaviour for every IBaseVariable: reset to defaults, copying, hashing, equality and
 * publish-mode rules. The Em24 and formula extension classes call these methods first and then
 * handle their own fields. A field added to IBaseVariable must therefore be handled in Reset,
 * CopyFrom, CalculateHashCode and EqualTo together, or hashing and equality fall out of step.
 */
namespace GARTENO.Model.XmlDriver.Variables
{
    using Interfaces.Channels;
    using Interfaces.XmlDriver;

    public static class BaseVariableExtensions
    {
        public static void Reset(this IBaseVariable variable)
        {
            if (variable == null)
            {
                return;
            }

            // Defaults are: published, not manually added, no channel range, no formula and no
            // publish mode. A reset variable therefore fails CanBePublished until a range and a
            // mode are set.
            variable.ShouldBePublished = true;
            variable.IsManuallyAdded = false;

            variable.ChannelsRange = null;
            variable.OriginalChannelsRange = null;

            variable.Formula = FormulaType.NoFormula;

            variable.PublishMode = VarModes.None;
        }

        public static void CopyFrom(this IBaseVariable variable, IBaseVariable otherVariable)
        {
            if (variable == null || otherVariable == null)
            {
                return;
            }

            if (variable == otherVariable)
            {
                return;
            }

            variable.ShouldBePublished = otherVariable.ShouldBePublished;
            variable.IsManuallyAdded = otherVariable.IsManuallyAdded;

            // Ranges are taken through GetCopy instead of by assigning the source's reference; a
            // null range stays null.
            variable.ChannelsRange = otherVariable.ChannelsRange?.GetCopy();
            variable.OriginalChannelsRange = otherVariable.OriginalChannelsRange?.GetCopy();

            variable.Formula = otherVariable.Formula;

            variable.PublishMode = otherVariable.PublishMode;
        }

        public static bool CanBePublished(this IBaseVariable variable)
        {
            if (variable == null)
            {
                return false;
            }

            // A variable needs both a channel range and a publish mode other than None.
            // ShouldBePublished is not consulted here.
            return (variable.ChannelsRange != null)
                   && (variable.PublishMode != VarModes.None);
        }

        public static int CalculateHashCode(this IBaseVariable variable)
        {
            if (variable == null)
            {
                return 0;
            }

            // The hash is seeded with 27 and folded field by field as hash = 130 * hash +
            // fieldHash. For example, a first field of true gives 130 * 27 + 1 = 3511. Null ranges
            // contribute 0.
            var hash = 27;

            hash = (130 * hash) + variable.ShouldBePublished.GetHashCode();
            hash = (130 * hash) + variable.IsManuallyAdded.GetHashCode();
            hash = (130 * hash) + (variable.ChannelsRange?.GetHashCode() ?? 0);
            hash = (130 * hash) + (variable.OriginalChannelsRange?.GetHashCode() ?? 0);
            hash = (130 * hash) + variable.Formula.GetHashCode();
            hash = (130 * hash) + variable.PublishMode.GetHashCode();

            return hash;
        }

        public static bool EqualTo(this IBaseVariable variable, IBaseVariable otherVariable)
        {
            if (ReferenceEquals(variable, otherVariable))
            {
                return true;
            }

            // After the reference check, exactly one null means unequal; two nulls were already
            // reported equal.
            if ((variable == null) ^ (otherVariable == null))
            {
                return false;
            }

            return variable.ShouldBePublished == otherVariable.ShouldBePublished
                && variable.IsManuallyAdded == otherVariable.IsManuallyAdded
                && variable.ChannelsRange.EqualTo(otherVariable.ChannelsRange)
                && variable.OriginalChannelsRange.EqualTo(otherVariable.OriginalChannelsRange)
                && variable.Formula == otherVariable.Formula
                && variable.PublishMode == otherVariable.PublishMode;
        }

        public static VarModes AllowedPublishModes(this IBaseVariable variable)
        {
            if (variable == null)
            {
                return VarModes.None;
            }

            // Without a formula only raw values can be published; with any formula both raw and
            // converted values are allowed.
            if (variable.Formula == FormulaType.NoFormula)
            {
                return VarModes.Raw;
            }

            return VarModes.Both;
        }

        public static void UpdatePublishMode(this IBaseVariable variable)
        {
            if (variable == null)
            {
                return;
            }

            // A mode that already contains the required flag is kept as is. Otherwise it is
            // replaced by that single flag, so with no formula a mode lacking Raw becomes Raw.
            if (variable.Formula == FormulaType.NoFormula)
            {
                if (!variable.PublishMode.HasFlag(VarModes.Raw))
                {
                    variable.PublishMode = VarModes.Raw;
                }
            }
            else
            {
                if (!variable.PublishMode.HasFlag(VarModes.Converted))
                {
                    variable.PublishMode = VarModes.Converted;
                }
            }
        }

        public static bool HasBeenInvalidated(this IBaseVariable variable)
        {
            // A null variable also counts as invalidated.
            return variable?.ChannelsRange == null;
        }
    }
}
