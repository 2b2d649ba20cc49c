using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARTENO.Model;
using GARTENO.Model.Channels;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Utils;
using GARTENO.Model.XmlDriver.DriverCreator.Helpers;
using GARTENO.Model.XmlDriver.Variables;
using GARTENO.Model.XmlDriver.Variables.Em24;
using GARTENO.UI.Controls.FilterGrid;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers;
using GARTENO.UI.Interfaces.XmlDriver;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24
{
	/// <summary>
	/// Class for em24 variable.
	/// </summary>
	internal class Em24VariableViewModel : BindableBase, IFilterGridItem, IEm24VariableUI, IEm24Variable, IBaseVariable
	{
		#region Private Members

		/// <summary>
		/// The panel view model
		/// </summary>
		private XmlDriverPanelViewModel m_panelViewModel;

		/// <summary>
		/// The should be published boolean.
		/// </summary>
		private bool m_shouldBePublished = true;

		/// <summary>
		/// Manually added property.
		/// </summary>
		private bool m_manuallyAdded;

		/// <summary>
		/// The name property.
		/// </summary>
		private string m_em24Name = string.Empty;

		/// <summary>
		/// The channels as string.
		/// </summary>
		private string m_channelsString;

		/// <summary>
		/// Range of channels.
		/// </summary>
		private IChannelRange m_channelsRange;

		/// <summary>
		/// The original channels range.
		/// </summary>
		private IChannelRange m_originalChannelsRange;

		/// <summary>
		/// Private formula object.
		/// </summary>
		private FormulaType m_formula;

		/// <summary>
		/// The variable type.
		/// </summary>
		private VarTypes m_varType;

		/// <summary>
		/// The variable address.
		/// </summary>
		private int m_address;

		/// <summary>
		/// The measure type.
		/// </summary>
		private MeasureTypes m_measureType;

		/// <summary>
		/// The measure subtype.
		/// </summary>
		private MeasureSubTypes m_measureSubType;

		/// <summary>
		/// The measure range.
		/// </summary>
		private MeasureRanges m_measureRange;

		/// <summary>
		/// The filtered measure types.
		/// </summary>
		private readonly ObservableCollection<Tuple<MeasureTypes, string>> m_filteredMeasureTypes = new ObservableCollection<Tuple<MeasureTypes, string>>();

		/// <summary>
		/// The filtered measure subtypes.
		/// </summary>
		private readonly ObservableCollection<Tuple<MeasureSubTypes, string>> m_filteredMeasureSubTypes = new ObservableCollection<Tuple<MeasureSubTypes, string>>();

		/// <summary>
		/// The filtered measure ranges.
		/// </summary>
		private readonly ObservableCollection<Tuple<MeasureRanges, string>> m_filteredMeasureRanges = new ObservableCollection<Tuple<MeasureRanges, string>>();

		/// <summary>
		/// The value publish mode.
		/// </summary>
		private VarModes m_publishMode;

		#endregion // Private Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Em24VariableViewModel" /> class.
		/// </summary>
		/// <param name="panelViewModel">
		/// The panel view model.
		/// </param>
		public Em24VariableViewModel(XmlDriverPanelViewModel panelViewModel)
		{
			// Reset runs before the panel view model is assigned, so anything it raises sees no
			// panel yet.
			this.Reset();
			this.m_panelViewModel = panelViewModel;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Em24VariableViewModel" /> class.
		/// </summary>
		/// <param name="item">
		/// The item we creating from.
		/// </param>
		public Em24VariableViewModel(Em24VariableViewModel item)
		{
			// The copy constructor never calls Reset; every field not written by CopyFrom keeps
			// its default value, and a null item leaves the whole instance at defaults.
			this.CopyFrom(item);
		}

		#endregion // Constructors

		#region Public Properties

		/// <summary>
		/// The bits variable panel view model
		/// </summary>
		public XmlDriverPanelViewModel PanelViewModel => this.m_panelViewModel;

		/// <summary>
		/// Gets a value indicating whether this IVariable can be published.
		/// </summary>
		/// <value>
		/// True if it can be published, false if not.
		/// </value>
		public bool CanBePublished
		{
			get
			{
				// Recomputed on every read, so each setter that affects publishability raises
				// change notifications for this and IsPublished itself.
				return Em24VariableExtensions.CanBePublished(this);
			}
		}

		/// <summary>
		/// Boolean value for whether the variables should be published.
		/// </summary>
		public bool ShouldBePublished
		{
			get
			{
				return this.m_shouldBePublished;
			}
			set
			{
				if (this.m_shouldBePublished == value)
				{
					return;
				}

				// IsPublished depends on this flag, so bindings to it are refreshed here as well.
				this.SetProperty(ref this.m_shouldBePublished, value);
				this.OnPropertyChanged(nameof(this.IsPublished));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this Em24Variable is published.
		/// </summary>
		/// <value>
		/// True if this object is published, false if not.
		/// </value>
		public bool IsPublished
		{
			get
			{
				// A variable is shown as published only when the user wants it and the current
				// settings allow it; clearing either one hides it without losing the other.
				return this.ShouldBePublished && this.CanBePublished;
			}

			set
			{
				// Comparing against the derived value means that setting true on a variable that
				// cannot be published still stores the wish in ShouldBePublished.
				if (this.IsPublished == value)
				{
					return;
				}

				this.ShouldBePublished = value;
				this.OnPropertyChanged(nameof(this.IsPublished));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this object is manually added.
		/// </summary>
		/// <value>
		/// True if this object is manually added, false if not.
		/// </value>
		public bool IsManuallyAdded
		{
			get
			{
				return this.m_manuallyAdded;
			}

			set
			{
				if (this.m_manuallyAdded == value)
				{
					return;
				}

				this.m_manuallyAdded = value;
				this.OnPropertyChanged(nameof(this.IsManuallyAdded));
			}
		}

		/// <summary>
		/// Gets a value indicating whether this Em24Variable has been invalidated.
		/// </summary>
		/// <value>
		/// True if this object has been invalidated, false if not.
		/// </value>
		public bool HasBeenInvalidated
		{
			get
			{
				return BaseVariableExtensions.HasBeenInvalidated(this);
			}
		}

		/// <summary>
		/// The name of the em24 variable.
		/// </summary>
		public string Em24Name
		{
			get
			{
				return this.m_em24Name;
			}
			set
			{
				if (string.Equals(this.m_em24Name, value, StringComparison.Ordinal))
				{
					return;
				}

				// The name takes part in the publish check, so both dependent flags are refreshed
				// after it changes.
				this.SetProperty(ref this.m_em24Name, value);
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
			}
		}

		/// <summary>
		/// Gets or sets the channels string.
		/// </summary>
		public string ChannelsString
		{
			get
			{
				return this.m_channelsString;
			}
			set
			{
				if (string.Equals(this.m_channelsString, value, StringComparison.Ordinal))
				{
					return;
				}

				this.SetProperty(ref this.m_channelsString, value);
				// The text is parsed as a register range, and assigning the result drives the
				// type, address and publish updates in the ChannelsRange setter.
				this.ChannelsRange = ChannelRange.FromString(this.m_channelsString, IoType.Input);
			}
		}

		/// <summary>
		/// Gets or sets the range of channels.
		/// </summary>
		/// <value>
		/// The channels range.
		/// </value>
		public IChannelRange ChannelsRange
		{
			get
			{
				return this.m_channelsRange;
			}
			set
			{
				// Object equality is used, so a freshly parsed range equal to the current one
				// causes no updates.
				if (Equals(this.m_channelsRange, value))
				{
					return;
				}

				this.SetProperty(ref this.m_channelsRange, value);
				// The type must follow the range before the address is checked, because the
				// address limits depend on the type.
				this.VarType = ChannelRangeHelper.VarTypeFromRange(value);
				// Every accepted range also becomes the original range, so the two only differ if
				// OriginalChannelsRange is later set by itself.
				this.OriginalChannelsRange = this.m_channelsRange;
				this.CheckIfValidAddress();
				this.OnPropertyChanged(nameof(this.MinAddress));
				this.OnPropertyChanged(nameof(this.MaxAddress));
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
				this.OnPropertyChanged(nameof(this.Address));
			}
		}

		/// <summary>
		/// Gets or sets the original range of channels.
		/// </summary>
		/// <value>
		/// The original channels range.
		/// </value>
		public IChannelRange OriginalChannelsRange
		{
			get
			{
				return this.m_originalChannelsRange;
			}
			set
			{
				if (Equals(this.m_originalChannelsRange, value))
				{
					return;
				}

				this.m_originalChannelsRange = value;
				this.OnPropertyChanged(nameof(this.OriginalChannelsRange));
			}
		}

		/// <summary>
		/// Gets the formula type.
		/// </summary>
		/// <value>
		/// The formula.
		/// </value>
		public FormulaType Formula
		{
			get
			{
				return this.m_formula;
			}
			set
			{
				if (this.m_formula == value)
				{
					return;
				}

				this.m_formula = value;
				this.OnPropertyChanged(nameof(this.Formula));
			}
		}

		/// <summary>
		/// Gets or sets the data type property.
		/// </summary>
		/// <value>
		/// The data type property.
		/// </value>
		public VarTypes VarType
		{
			get
			{
				return this.m_varType;
			}

			set
			{
				if (this.m_varType == value)
				{
					return;
				}

				this.SetProperty(ref this.m_varType, value);
				// The address limits depend on the type, so an address outside the new limits is
				// corrected before the limits are announced.
				this.CheckIfValidAddress();
				// The measure type list is rebuilt before the subtype list because the subtype
				// list is filtered by the current measure type.
				MeasureTypeHelper.UpdateFilteredTypes(this.m_varType, this.m_measureType, this.m_filteredMeasureTypes);
                MeasureSubTypeHelper.UpdateFilteredSubTypes(this.m_measureType, this.m_measureSubType, this.m_filteredMeasureSubTypes);
                // The helper's returned value is ignored, so MeasureRange keeps its old value even
                // if the new list does not contain it.
                Helpers.MeasureRangeHelper.UpdateFilteredRanges(this.m_varType, this.m_measureRange, this.m_filteredMeasureRanges);
                this.OnPropertyChanged(nameof(this.VarTypeString));
				this.OnPropertyChanged(nameof(this.MinAddress));
				this.OnPropertyChanged(nameof(this.MaxAddress));
				this.OnPropertyChanged(nameof(this.EditMeasureEnabled));
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
				this.OnPropertyChanged(nameof(this.RequiresMeasureRange));
				this.OnPropertyChanged(nameof(this.FilteredMeasureTypes));
				this.OnPropertyChanged(nameof(this.FilteredMeasureSubTypes));
            }
		}

		/// <summary>
		/// Gets the variable type string.
		/// </summary>
		/// <value>
		/// The variable type string.
		/// </value>
		public string VarTypeString => this.VarType.ToDisplayString();

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>
		/// The address.
		/// </value>
		public int Address
		{
			get
			{
				return this.m_address;
			}

			set
			{
				if (this.m_address == value)
				{
					return;
				}

				this.SetProperty(ref this.m_address, value);
			}
		}

		/// <summary>
		/// Makes sure the variable has a valid address.
		/// </summary>
		private void CheckIfValidAddress()
		{
			// An address below the range is raised to the minimum.
			if (this.Address < this.MinAddress)
			{
				this.Address = this.MinAddress;
				return;
			}

			// An address above the range is also reset to the minimum rather than the maximum; for
			// example, with limits 10 to 20, an address of 25 becomes 10.
			if (this.Address > this.MaxAddress)
			{
				this.Address = this.MinAddress;
			}
		}

		/// <summary>
		/// Gets the minimum address for this variable.
		/// </summary>
		/// <value>
		/// The minimum address for this object.
		/// </value>
		public int MinAddress
		{
			get
			{
				// Only Variable and Counter types take their limits from the channel range; any other
				// type pins both limits to 0, so CheckIfValidAddress forces the address to 0.
				switch (this.VarType)
				{
					case VarTypes.Variable:
					case VarTypes.Counter:
						return ChannelRangeHelper.MinAddressFromRange(this.ChannelsRange);
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Gets the maximum address for the object.
		/// </summary>
		/// <value>
		/// The maximum address for the object.
		/// </value>
		public int MaxAddress
		{
			get
			{
				switch (this.VarType)
				{
					case VarTypes.Variable:
					case VarTypes.Counter:
						return ChannelRangeHelper.MaxAddressFromRange(this.ChannelsRange);
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this UI element is enabled.
		/// </summary>
		/// <value>
		/// True if this object is enabled, false if not.
		/// </value>
		public bool EditMeasureEnabled
		{
			get
			{
				return this.VarType != VarTypes.None;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this model value requires measure range.
		/// </summary>
		/// <value>
		/// True if it requires measure range, false if not.
		/// </value>
		public bool RequiresMeasureRange
		{
			get
			{
				return Em24VariableExtensions.RequiresMeasureRange(this);
			}
		}

		/// <summary>
		/// Gets or sets the type of the measure.
		/// </summary>
		/// <value>
		/// The type of the measure.
		/// </value>
		public MeasureTypes MeasureType
		{
			get
			{
				return this.m_measureType;
			}

			set
			{
				if (this.m_measureType == value)
				{
					return;
				}

				this.SetProperty(ref this.m_measureType, value);
                // Changing the measure type refilters the subtypes; the current subtype is
                // re-announced, but it is not changed here.
                MeasureSubTypeHelper.UpdateFilteredSubTypes(this.m_measureType, this.m_measureSubType, this.m_filteredMeasureSubTypes);
                this.OnPropertyChanged(nameof(this.MeasureTypeString));
				this.OnPropertyChanged(nameof(this.VarLabel));
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
				this.OnPropertyChanged(nameof(this.MeasureSubType));
				this.OnPropertyChanged(nameof(this.MeasureSubTypeString));
				this.OnPropertyChanged(nameof(this.FilteredMeasureSubTypes));
			}
		}

		/// <summary>
		/// Gets the type of the measure string.
		/// </summary>
		/// <value>
		/// The type of the measure string.
		/// </value>
		public string MeasureTypeString => this.MeasureType.ToDisplayString();

		/// <summary>
		/// Gets the filtered measure types.
		/// </summary>
		/// <value>
		/// The filtered measure types.
		/// </value>
		public ObservableCollection<Tuple<MeasureTypes, string>> FilteredMeasureTypes => this.m_filteredMeasureTypes;

		/// <summary>
		/// Gets or sets the type of the measure sub.
		/// </summary>
		/// <value>
		/// The type of the measure sub.
		/// </value>
		public MeasureSubTypes MeasureSubType
		{
			get
			{
				return this.m_measureSubType;
			}

			set
			{
				if (this.m_measureSubType == value)
				{
					return;
				}

				this.SetProperty(ref this.m_measureSubType, value);
				this.OnPropertyChanged(nameof(this.MeasureSubTypeString));
				this.OnPropertyChanged(nameof(this.VarLabel));
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
			}
		}

		/// <summary>
		/// Gets the type of the measure sub string.
		/// </summary>
		/// <value>
		/// The type of the measure sub string.
		/// </value>
		public string MeasureSubTypeString => this.MeasureSubType.ToDisplayString();

		/// <summary>
		/// Gets the filtered measure sub types.
		/// </summary>
		/// <value>
		/// The filtered measure sub types.
		/// </value>
		public ObservableCollection<Tuple<MeasureSubTypes, string>> FilteredMeasureSubTypes => this.m_filteredMeasureSubTypes;

		/// <summary>
		/// Gets the variable label.
		/// </summary>
		/// <value>
		/// The variable label.
		/// </value>
		public string VarLabel => XmlFieldHelper.GetXmlLabelFrom(this.MeasureType, this.MeasureSubType);

		/// <summary>
		/// Gets or sets the range of the measure.
		/// </summary>
		/// <value>
		/// The range of the measure.
		/// </value>
		public MeasureRanges MeasureRange
		{
			get
			{
				return this.m_measureRange;
			}

			set
			{
				if (this.m_measureRange == value)
				{
					return;
				}

				this.SetProperty(ref this.m_measureRange, value);
				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));
			}
		}

		/// <summary>
		/// Gets the filtered measure ranges.
		/// </summary>
		/// <value>
		/// The filtered measure ranges.
		/// </value>
		public ObservableCollection<Tuple<MeasureRanges, string>> FilteredMeasureRanges => this.m_filteredMeasureRanges;

		/// <summary>
		/// Gets or sets the publish mode.
		/// </summary>
		/// <value>
		/// The publish mode.
		/// </value>
		public VarModes PublishMode
		{
			get { return this.m_publishMode; }

			set
			{
				if (this.m_publishMode == value)
				{
					return;
				}

				this.m_publishMode = value;
				// Both publish checkboxes derive from this flag set, so each one is refreshed on
				// any change to it.
				this.OnPropertyChanged(nameof(this.PublishRawValue));
				this.OnPropertyChanged(nameof(this.PublishConvertedValue));

				this.OnPropertyChanged(nameof(this.CanBePublished));
				this.OnPropertyChanged(nameof(this.IsPublished));

				this.OnPropertyChanged(nameof(this.PublishMode));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to publish a raw value.
		/// </summary>
		/// <value>
		/// True to publish, false to not publish.
		/// </value>
		public bool PublishRawValue
		{
			get
			{
				return this.PublishMode.HasFlag(VarModes.Raw);
			}

			set
			{
				if (this.PublishRawValue == value)
				{
					return;
				}

				// Only the Raw bit is changed; the Converted bit is kept as it was.
				if (value)
				{
					this.PublishMode |= VarModes.Raw;
				}
				else
				{
					this.PublishMode &= ~VarModes.Raw;
				}

				this.OnPropertyChanged(nameof(this.PublishRawValue));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to publish a converted value.
		/// </summary>
		/// <value>
		/// True to publish, false to not publish.
		/// </value>
		public bool PublishConvertedValue
		{
			get
			{
				return this.PublishMode.HasFlag(VarModes.Converted);
			}

			set
			{
				if (this.PublishConvertedValue == value)
				{
					return;
				}

				// Only the Converted bit is changed; the Raw bit is kept as it was.
				if (value)
				{
					this.PublishMode |= VarModes.Converted;
				}
				else
				{
					this.PublishMode &= ~VarModes.Converted;
				}

				this.OnPropertyChanged(nameof(this.PublishConvertedValue));
			}
		}

		/// <summary>
		/// Gets the allowed publish modes for this variable.
		/// </summary>
		/// <value>
		/// The allowed publish modes.
		/// </value>
		public VarModes AllowedPublishModes
		{
			get
			{
				return BaseVariableExtensions.AllowedPublishModes(this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Raw value publish plus is allowed.
		/// </summary>
		/// <value>
		/// True if allowed raw value, false if not.
		/// </value>
		public bool AllowedRawValue
		{
			get
			{
				return this.AllowedPublishModes.HasFlag(VarModes.Raw);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Converted value publish plus is allowed.
		/// </summary>
		/// <value>
		/// True if allowed converted value, false if not.
		/// </value>
		public bool AllowedConvertedValue
		{
			get
			{
				return this.AllowedPublishModes.HasFlag(VarModes.Converted);
			}
		}
		#endregion // Public Properties

		#region Public Methods

		/// <summary>
		/// Gets the clone.
		/// </summary>
		/// <returns>
		/// The clone.
		/// </returns>
		public Em24VariableViewModel CreateClone()
		{
			return new Em24VariableViewModel(this);
		}

		/// <summary>
		/// Copies the from.
		/// </summary>
		/// <param name="variable">
		/// The variable.
		/// </param>
		public void CopyFrom(Em24VariableViewModel variable)
		{
			if (variable == null)
			{
				return;
			}

			// The interface copy runs first, then the explicit assignments below go through the
			// setters so that the range, type, address and filtered lists are rebuilt in this
			// order.
			Em24VariableExtensions.CopyFrom(this, (IEm24Variable)variable);

			this.m_panelViewModel = variable.m_panelViewModel;
			this.ShouldBePublished = variable.ShouldBePublished;
			this.Em24Name = variable.Em24Name;
			// Setting the string parses a new range and derives VarType from it; VarType and
			// Address are then overwritten with the source values.
			this.ChannelsString = variable.ChannelsString;
			this.VarType = variable.VarType;
			this.Address = variable.Address;
            this.MeasureType = variable.MeasureType;
            this.MeasureSubType = variable.MeasureSubType;
            this.MeasureRange = variable.MeasureRange;
        }

		/// <summary>
		/// Function for whether the IBaseVariable object matches the filter provided by the user. This
		/// function also considers if the user has filtered to show unprogrammed/unpublished items.
		/// </summary>
		/// <param name="filterSettings">
		/// The list of filters to check against the variable.
		/// </param>
		/// <returns>
		/// True if it matches filter, false if not.
		/// </returns>
		public bool MatchesFilter(FilterSettings filterSettings)
		{
			// Check if it is a valid filter.
			if (FilterHelper.IsValidFilter(filterSettings) && FilterHelper.CheckAllColumns(filterSettings))
			{
				// Show rows that are not fully specified.
				if (string.IsNullOrEmpty(this.Em24Name))
				{
					return true;
				}

				if (string.IsNullOrEmpty(this.ChannelsString))
				{
					return true;
				}
			}

			// The keys are property names that must match the grid's column names. The measure
			// range is passed as null when the type does not need one.
			return FilterHelper.MatchesFilter(
				new Dictionary<string, string>
				{
					{ $"{nameof(Em24VariableViewModel.Em24Name)}", this.Em24Name },
					{ $"{nameof(Em24VariableViewModel.ChannelsString)}", this.ChannelsString },
					{ $"{nameof(Em24VariableViewModel.VarType)}", this.VarTypeString },
					{ $"{nameof(Em24VariableViewModel.Address)}", this.Address.ToString() },
					{ $"{nameof(Em24VariableViewModel.MeasureTypeString)}", this.MeasureTypeString },
                    { $"{nameof(Em24VariableViewModel.MeasureSubTypeString)}", this.MeasureSubTypeString },
                    { $"{nameof(Em24VariableViewModel.VarLabel)}", this.VarLabel },
                    { $"{nameof(Em24VariableViewModel.MeasureRange)}", this.RequiresMeasureRange ? this.MeasureRange.ToDisplayString() : null },
                },
			filterSettings);
		}


		#endregion // Public Methods

		#region Interface methods

		/// <summary>
		/// Converts from model.
		/// </summary>
		/// <param name="variable">
		/// The variable.
		/// </param>
		public void ConvertFromModel(IEm24Variable variable)
		{
			Em24VariableExtensions.CopyFrom(this, variable);

			// The display string is rebuilt from the copied range; a null range gives a null
			// string, which leaves the range unchanged.
			this.ChannelsString = this.ChannelsRange?.ToString();
		}

		/// <summary>
		/// Converts from UI to model.
		/// </summary>
		/// <returns>
		/// A model <see cref="IEm24Variable"/> object to.
		/// </returns>
		public IEm24Variable ConvertToModel()
		{
			// A new model object is filled from this view model, so later edits here do not affect
			// the returned model.
			IEm24Variable variable = new Em24Variable();
			variable.CopyFrom(this);

			return variable;
		}

        #endregion // Interface methods
    }
}
