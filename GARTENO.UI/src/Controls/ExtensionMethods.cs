/*
 * Searches the WPF visual tree below an element. FindChildElement returns the first descendant of
 * type T, optionally matched by name, and stops at the first hit. FindVisualChildren lazily yields
 * every descendant of type T. Both walk depth-first, finishing one child's subtree before moving
 * on to the next sibling.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GARTENO.UI.Controls
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Children that are not FrameworkElement are skipped together with their whole subtree.
        /// Returns null, the default for a class T, when nothing matches.
        /// </summary>
        public static T FindChildElement<T>(this FrameworkElement element, string childName = null) where T : class
        {
            // Abort condition.
            if (element == null)
            {
                return default(T);
            }

            T target = default(T);
            int count = VisualTreeHelper.GetChildrenCount(element);

            // Search the children, descending into each one in turn (depth-first).
            for (int i = 0; i < count; i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;

                if (child != null)
                {
                    if (child is T)
                    {
                        // element has been found
                        if (childName == null || child.Name.Equals(childName))
                        {
                            target = child as T;
                            break;
                        }
                    }

                    // need to dig deeper
                    target = FindChildElement<T>(child, childName);

                    // A T whose name does not match is not returned, but its subtree is still
                    // searched before the next sibling.
                    if (target != null)
                    {
                        break;
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Lazy iterator: nothing is walked until enumeration starts. The root itself is never
        /// yielded, only its descendants, and a parent always comes before its children.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child != null && child is T)
                    {
                        yield return (T) child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
