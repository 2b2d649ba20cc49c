/*
 * Holds the state that a channel button shows: its group letter, index and IO type, its active,
 * locked and selection flags, the option indicators, and the brushes. The extension methods turn
 * an IChannelStateRO into a protocol brush, option visibilities and a formula icon, each looked up
 * from application resources. UpdateCurrentStatus is the entry point for a new channel state. The
 * computed properties have no setters of their own. Each setter they depend on raises them by
 * name, so any new dependency needs a matching OnPropertyChanged call.
 */
using System;
using System.Windows;
using System.Windows.Media;
using GARTENO.Model;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.UI.Base;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelButton
{
    /// <summary>
    /// Every lookup uses TryFindResource with an as-cast. A missing key, or a resource of another
    /// type, gives null and does not throw.
    /// </summary>
    internal static class ChannelButtonExtensions
    {
        public static SolidColorBrush ToChannelColor(this IChannelStateRO newStatus)
        {
            // A null status passes a null protocol name along, which selects the no-protocol
            // colour.
            return ToChannelColor(newStatus?.ActiveProtocol);
        }

        /// <summary>
        /// Resource keys come from the protocol name. For example, "GARTENO.Model.Protocols.X.Y"
        /// becomes "ProtocolColor_XY", and "GARTENO.Model.SystemProtocols.Z" becomes
        /// "SystemProtocolColor_Z". Null, empty and the none protocol map to
        /// "ProtocolColor_NoProtocol".
        /// </summary>
        public static SolidColorBrush ToChannelColor(this string protocolName)
        {
            string colorName;
            if (string.IsNullOrEmpty(protocolName) || protocolName == "GARTENO.Model.Protocols.None")
            {
                colorName = "ProtocolColor_NoProtocol";
            }
            else
            {
                bool isSystemProtocol = protocolName.StartsWith("GARTENO.Model.SystemProtocols.");

                string protocolPrefix = isSystemProtocol? "GARTENO.Model.SystemProtocols." : "GARTENO.Model.Protocols.";
                string resourcePrefix = isSystemProtocol? "SystemProtocolColor_" : "ProtocolColor_";

                // Replace changes every occurrence of the prefix, and then every remaining dot is
                // removed.
                colorName = protocolName.Replace(protocolPrefix, resourcePrefix).Replace(".", string.Empty);
            }

            return Application.Current.TryFindResource(colorName) as SolidColorBrush;
        }

        public static Visibility ToOptionVisibility(this IChannelStateRO newStatus, string optionSystemName)
        {
            // A null status, or one without an option table, hides the option.
            if (newStatus?.OptionStatus == null)
            {
                return Visibility.Collapsed;
            }

            return newStatus.OptionStatus[optionSystemName] ? Visibility.Visible : Visibility.Collapsed;
        }

        public static string ToFormulaIcon(this IChannelStateRO newStatus)
        {
            if (newStatus == null)
            {
                return string.Empty;
            }

            string prefix;
            int periodicNumber;
            // This relies on the declared order of FormulaType. Values below CustomFormula1 are
            // numbered from NoFormula, and CustomFormula1 and later values are numbered from 1. For
            // example, CustomFormula1 gives "FormulaIcons_InvertedCustomFormula1".
            if (newStatus.FormulaType < FormulaType.CustomFormula1)
            {
                prefix = "FormulaIcons_DefaultFormula";
                // For example, NoFormula itself gives "FormulaIcons_DefaultFormula0".
                periodicNumber = ((int) newStatus.FormulaType) - ((int) FormulaType.NoFormula);
            }
            else
            {
                prefix = "FormulaIcons_InvertedCustomFormula";
                periodicNumber = ((int)newStatus.FormulaType) - ((int)FormulaType.CustomFormula1) + 1;
            }

            string resourceName = prefix + periodicNumber;
            return Application.Current.TryFindResource(resourceName) as string;
        }
    }

    /// <summary>
    /// Setters return early when the value is unchanged, so they raise no change notifications and
    /// also stop the mirroring loop with the views.
    /// </summary>
    public class ChannelButtonViewModel : ViewModelBase
    {
        #region Fields

        private char _groupName;
        private int _groupIndex;
        private IoType _channelType;

        /// <summary>
        /// Starting as true means a new button renders as active and can be selected.
        /// </summary>
        private bool _isActive = true;
        private bool _isLocked;
        private bool _shouldBeSelected;

        private Visibility _splitIoVisibility = Visibility.Collapsed;
        private Visibility _doubleScanVisibility = Visibility.Collapsed;
        private Visibility _setOutputVisibility = Visibility.Collapsed;
        private Visibility _formulaVisibility = Visibility.Collapsed;
        private string _formulaIcon;
        private bool _hasVisibleOptions;

        /// <summary>
        /// This is resolved once, at construction, so Application.Current and its resources must
        /// already exist by then.
        /// </summary>
        private Brush _channelBrush = ChannelButtonExtensions.ToChannelColor("GARTENO.Model.Protocols.None");
        private Brush _channelBorderBrush = new SolidColorBrush(Colors.Gray);
        private Thickness _channelBorderThickness = new Thickness(2);

        #endregion

        /// <summary>
        /// GroupName and GroupIndex change from their zero defaults and raise events. ChannelType
        /// already equals its default and does not. UpdateVisibilities(null) hides every option and
        /// sets FormulaIcon to an empty string.
        /// </summary>
        public ChannelButtonViewModel()
        {
            ResetChannelIdentifier();
            UpdateVisibilities(null);
        }

        #region Component properties

        public char GroupName
        {
            get => _groupName;
            set
            {
                if (_groupName == value)
                {
                    return;
                }

                SetProperty(ref _groupName, value);
                // DisplayName is built from GroupName, so it has to be raised here by hand.
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public int GroupIndex
        {
            get => _groupIndex;
            set
            {
                if (_groupIndex == value)
                {
                    return;
                }

                SetProperty(ref _groupIndex, value);
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public IoType ChannelType
        {
            get => _channelType;
            set
            {
                if (_channelType == value)
                {
                    return;
                }

                SetProperty(ref _channelType, value);
            }
        }

        /// <summary>
        /// For example, group 'B' with index 3 gives "B3".
        /// </summary>
        public string DisplayName => $"{GroupName}{GroupIndex}";

        private void ResetChannelIdentifier()
        {
            GroupName = 'A';
            GroupIndex = 1;
            ChannelType = default(IoType);
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                {
                    return;
                }

                SetProperty(ref _isActive, value);

                // IsActive feeds selection, the border (through IsSelected), the fill brush and
                // the opacity, so all of these are re-raised.
                OnPropertyChanged(nameof(CanBeSelected));
                OnPropertyChanged(nameof(IsSelected));

                OnPropertyChanged(nameof(ChannelBorderBrush));
                OnPropertyChanged(nameof(ChannelBorderThickness));
                OnPropertyChanged(nameof(ChannelBrush));
                OnPropertyChanged(nameof(ChannelOpacity));
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                if (_isLocked == value)
                {
                    return;
                }

                SetProperty(ref _isLocked, value);

                // Locking affects only selection and the border. The fill and opacity depend on
                // IsActive alone.
                OnPropertyChanged(nameof(CanBeSelected));
                OnPropertyChanged(nameof(IsSelected));

                OnPropertyChanged(nameof(ChannelBorderBrush));
                OnPropertyChanged(nameof(ChannelBorderThickness));
            }
        }

        public bool CanBeSelected => IsActive && !IsLocked;

        /// <summary>
        /// ShouldBeSelected keeps the requested selection. IsSelected shows it only while the
        /// channel can be selected, so the selection comes back when a lock is lifted.
        /// </summary>
        public bool ShouldBeSelected
        {
            get => _shouldBeSelected;
            set
            {
                if (_shouldBeSelected == value)
                {
                    return;
                }

                SetProperty(ref _shouldBeSelected, value);

                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(ChannelBorderBrush));
                OnPropertyChanged(nameof(ChannelBorderThickness));
            }
        }

        public bool IsSelected => ShouldBeSelected && CanBeSelected;

        #endregion Component properties

        #region Channel Status

        /// <summary>
        /// newStatus must not be null here, since ProtocolIsLocked is read from it directly.
        /// </summary>
        public void UpdateCurrentStatus(IChannelStateRO newStatus)
        {
            ChannelBrush = newStatus.ToChannelColor();
            IsLocked = newStatus.ProtocolIsLocked;
            UpdateVisibilities(newStatus);
        }

        /// <summary>
        /// Each name is mapped to its visibility. The switch strings must match the array entries
        /// exactly, or the visibility is still counted in HasVisibleOptions but never stored. For
        /// example, only SplitIO being visible gives HasVisibleOptions true.
        /// </summary>
        private void UpdateVisibilities(IChannelStateRO newStatus = null)
        {
            bool hasVisibleOptions = false;
            foreach (var optionName in new[] { "GARTENO.Model.Options.SplitIO", "GARTENO.Model.Options.DoubleScan", "GARTENO.Model.Options.SetOutput", "GARTENO.Model.Formulas.Generic" })
            {
                var currentVisibility = newStatus.ToOptionVisibility(optionName);
                switch (optionName)
                {
                    case "GARTENO.Model.Options.SplitIO":
                        SplitIoVisibility = currentVisibility;
                        break;

                    case "GARTENO.Model.Options.DoubleScan":
                        DoubleScanVisibility = currentVisibility;
                        break;

                    case "GARTENO.Model.Options.SetOutput":
                        SetOutputVisibility = currentVisibility;
                        break;

                    case "GARTENO.Model.Formulas.Generic":
                        FormulaVisibility = currentVisibility;
                        // The formula entry also refreshes the icon, so the icon is recomputed on
                        // every update.
                        FormulaIcon = newStatus.ToFormulaIcon();
                        break;
                }

                hasVisibleOptions |= (currentVisibility == Visibility.Visible);
            }

            HasVisibleOptions = hasVisibleOptions;
        }

        public Visibility SplitIoVisibility
        {
            get => _splitIoVisibility;
            set
            {
                if (_splitIoVisibility == value)
                {
                    return;
                }

                SetProperty(ref _splitIoVisibility, value);
            }
        }

        public Visibility DoubleScanVisibility
        {
            get => _doubleScanVisibility;
            set
            {
                if (_doubleScanVisibility == value)
                {
                    return;
                }

                SetProperty(ref _doubleScanVisibility, value);
            }
        }

        public Visibility SetOutputVisibility
        {
            get => _setOutputVisibility;
            set
            {
                if (_setOutputVisibility == value)
                {
                    return;
                }

                SetProperty(ref _setOutputVisibility, value);
            }
        }

        public Visibility FormulaVisibility
        {
            get => _formulaVisibility;
            set
            {
                if (_formulaVisibility == value)
                {
                    return;
                }

                SetProperty(ref _formulaVisibility, value);
            }
        }

        public string FormulaIcon
        {
            get => _formulaIcon;
            set
            {
                // string.Equals is ordinal and treats two nulls as equal.
                if (string.Equals(_formulaIcon, value))
                {
                    return;
                }

                SetProperty(ref _formulaIcon, value);
            }
        }

        public bool HasVisibleOptions
        {
            get => _hasVisibleOptions;
            set
            {
                if (_hasVisibleOptions == value)
                {
                    return;
                }

                SetProperty(ref _hasVisibleOptions, value);
            }
        }

        public Brush ChannelBrush
        {
            // While inactive, the getter returns LightGray but the protocol brush stays stored, so
            // it comes back once the channel is active again. The setter compares against the
            // stored brush, not against the getter.
            get => IsActive ? _channelBrush : Brushes.LightGray;
            set
            {
                if (Equals(_channelBrush, value))
                {
                    return;
                }

                SetProperty(ref _channelBrush, value);
            }
        }

        public Brush ChannelBorderBrush
        {
            // A selected button shows a black border 3 wide. Otherwise the stored gray border 2
            // wide is used.
            get => IsSelected ? Brushes.Black : _channelBorderBrush;
            set
            {
                if (Equals(_channelBorderBrush, value))
                {
                    return;
                }

                SetProperty(ref _channelBorderBrush, value);
            }
        }

        public Thickness ChannelBorderThickness
        {
            get => IsSelected ? new Thickness(3) : _channelBorderThickness;
            set
            {
                if (_channelBorderThickness == value)
                {
                    return;
                }

                SetProperty(ref _channelBorderThickness, value);
            }
        }

        /// <summary>
        /// Inactive buttons are drawn at 0.8 opacity.
        /// </summary>
        public double ChannelOpacity => IsActive ? 1 : 0.8;

        #endregion
    }
}
