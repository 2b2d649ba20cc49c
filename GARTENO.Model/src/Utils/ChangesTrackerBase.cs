/*
 * Adds a HasChanges flag on top of PropertySetterBase: each stored property change sets it, and
 * only ResetChangesFlag clears it. IsEquivalentTo compares two sequences as multisets, ignoring
 * order, and is used by list setters to skip content-equal assignments.
 */
namespace GARTENO.Model.Utils
{
    #region references

    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Interfaces;

    #endregion

    public abstract class ChangesTrackerBase : PropertySetterBase, IChangesTracker
    {
        #region Public Properties

        public bool HasChanges { get; protected set; }

        #endregion

        #region Public Methods and Operators

        public virtual void ResetChangesFlag()
        {
            HasChanges = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores the property name and does not call the empty base; the flag stays set until
        /// ResetChangesFlag.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            HasChanges = true;
        }

        #endregion
    }

    public static class ChangesTrackerExtensions
    {
        #region Public Methods and Operators

        public static bool IsEquivalentTo<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            if (first == null && second == null)
                return true;

            if ((first == null) ^ (second == null))
                return false;

            // Lengths are compared first because the per-group check only looks at items of the
            // first list: {a} against {a, b} would pass it. Example: {a, b, b} against {a, a, b}:
            // lengths 3 and 3, but b occurs twice against once, so false.
            int secondLength = second.Count();

            if (first.Count() != secondLength)
                return false;

            // Each distinct item must occur as many times in both lists, so repeated items
            // are counted, e.g. {a,a} against {a,a} matches.
            return first.GroupBy(x => x).All(g => second.Count(y => EqualityComparer<TSource>.Default.Equals(y, g.Key)) == g.Count());
        }

        #endregion
    }
}
