/*
 * A check box control for one pair of neighbouring groups, exposing the group letter, a title, a
 * name with its tooltip and watermark, and a maximum name length as dependency properties whose
 * defaults come from DefaultValues. When Group changes, a static callback rebuilds the
 * read-only-style GroupChars label from it. Clicks are taken from a GeometryButton named
 * PART_IsChecked in the control template, which flips the check state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GARTENO.UI.Controls.Selectors.Interfaces;
using GARTENO.UI.Controls.GeometryButton;

namespace GARTENO.UI.Controls.Selectors
{
    internal class GroupPairSelector : CheckBox
    {
        /// <summary>
        /// Constants used both by the property registrations below and by any code that needs the
        /// same defaults.
        /// </summary>
        public static class DefaultValues
        {
            public const Char Group = 'A';
            public const string GroupName = "";
            public const string GroupNameToolTip = null;
            public const string GroupNameWatermark = null;
            public const int MaxNameLength = 0; // No limit
        }

        /// <summary>
        /// Runs whenever a template is applied. If the template has no element named
        /// PART_IsChecked, or that element is not a GeometryButton, the cast yields null, no
        /// handler is attached, and clicking it will not change IsChecked.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            GeometryButton.GeometryButton isChecked = this.Template.FindName("PART_IsChecked", this) as GeometryButton.GeometryButton;
            if (isChecked != null)
            {
                isChecked.Click += new RoutedEventHandler(IsChecked_Click);
            }
        }

        private void IsChecked_Click(object sender, RoutedEventArgs e)
        {
            // Flips a definite state (true becomes false, false becomes true) and leaves the
            // indeterminate null state unchanged, so a three-state box stays indeterminate when
            // clicked.
            this.IsChecked = this.IsChecked == null ? null : !this.IsChecked;
        }

        public string GroupTitle
        {
            get { return (string)GetValue(GroupTitleProperty); }
            set { SetValue(GroupTitleProperty, value); }
        }

        public Char Group
        {
            get { return (Char)GetValue(GroupProperty); }
            set { SetValue(GroupProperty, value); }
        }

        /// <summary>
        /// Builds the two-letter label from the group letter and the next character, e.g. 'C' gives
        /// "C-D". It runs only when Group changes, so with the default 'A' left unchanged
        /// GroupChars keeps its registered default, built from the default group in the same way.
        /// </summary>
        public static void OnGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GroupPairSelector selector = d as GroupPairSelector;
            Char group = (Char)e.NewValue;
            // The letter is turned into its code, increased by one and turned back, so the second
            // letter follows code-point order rather than any alphabet rule.
            Char group2 = (char)(((int)group) + 1);
            string groupChars = string.Format("{0}-{1}", group, group2);
            selector.GroupChars = groupChars;
        }

        public string GroupChars
        {
            get { return (string)GetValue(GroupCharsProperty); }
            set { SetValue(GroupCharsProperty, value); }
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public string GroupNameToolTip
        {
            get { return (string)GetValue(GroupNameToolTipProperty); }
            set { SetValue(GroupNameToolTipProperty, value); }
        }

        public string GroupNameWatermark
        {
            get { return (string)GetValue(GroupNameWatermarkProperty); }
            set { SetValue(GroupNameWatermarkProperty, value); }
        }

        public int MaxNameLength
        {
            get { return (int)GetValue(MaxNameLengthProperty); }
            set { SetValue(MaxNameLengthProperty, value); }
        }


        /// <summary>
        /// GroupTitle, GroupNameToolTip and GroupNameWatermark start as null, while GroupName
        /// starts as an empty string from DefaultValues.
        /// </summary>
        public static readonly DependencyProperty GroupTitleProperty =
            DependencyProperty.Register("GroupTitle", typeof(string), typeof(GroupPairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.Register("Group", typeof(Char), typeof(GroupPairSelector),
                new PropertyMetadata(DefaultValues.Group, OnGroupPropertyChanged));

        /// <summary>
        /// With the default 'A' (code 65) this yields "A-B". It repeats the formula in
        /// OnGroupPropertyChanged, so a change to the label format has to be made in both places to
        /// keep the default and the computed label in step.
        /// </summary>
        public static readonly DependencyProperty GroupCharsProperty =
            DependencyProperty.Register("GroupChars", typeof(string), typeof(GroupPairSelector),
                new PropertyMetadata(string.Format("{0}-{1}", DefaultValues.Group, (char)(((int)DefaultValues.Group) + 1))));

        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register("GroupName", typeof(string), typeof(GroupPairSelector),
                new PropertyMetadata(DefaultValues.GroupName));

        public static readonly DependencyProperty GroupNameToolTipProperty =
            DependencyProperty.Register("GroupNameToolTip", typeof(string), typeof(GroupPairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupNameWatermarkProperty =
            DependencyProperty.Register("GroupNameWatermark", typeof(string), typeof(GroupPairSelector),
                new PropertyMetadata(null));

        /// <summary>
        /// The default of 0 is taken from DefaultValues.MaxNameLength.
        /// </summary>
        public static readonly DependencyProperty MaxNameLengthProperty =
            DependencyProperty.Register("MaxNameLength", typeof(int), typeof(GroupPairSelector),
                new PropertyMetadata(DefaultValues.MaxNameLength));
    }
}
