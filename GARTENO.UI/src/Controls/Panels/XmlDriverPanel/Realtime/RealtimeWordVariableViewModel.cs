/*
 * Holds one realtime word variable for display and filtering in a grid, and raises a change
 * notification only when a property really changes. ConvertFromModel copies a model in through the
 * interface CopyFrom and then fills the read-only ChannelsString from the model's GroupPairString;
 * ConvertToModel builds a new RealtimeWordVariable from this instance. Filtering matches on the
 * variable name and the channel text.
 */
namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Realtime
{
    using GARTENO.Model.Interfaces.Channels;
    using GARTENO.Model.Interfaces.XmlDriver;
    using GARTENO.Model.Utils;
    using GARTENO.Model.XmlDriver.Variables.Realtime;
    using GARTENO.UI.Controls.FilterGrid;
    using System;
    using System.Collections.Generic;

    internal class RealtimeWordVariableViewModel : BindableBase, IRealtimeWordVariable, IFilterGridItem
    {
        #region Fields

        private bool m_isPublished;
        private string? m_varName;
        private string? m_channelsString;
        private IChannelIdentifier? m_channelsIdentifier;

        #endregion Fields

        #region Properties

        public bool IsPublished
        {
            get => m_isPublished;
            set
            {
                if (m_isPublished == value)
                    return;

                m_isPublished = value;
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public string? VarName
        {
            get => m_varName;
            set
            {
                if (string.Equals(m_varName, value, StringComparison.Ordinal))
                    return;

                m_varName = value;
                OnPropertyChanged(nameof(VarName));
            }
        }

        public string? ChannelsString
        {
            get => m_channelsString;
            // Only ConvertFromModel assigns it, so it stays null until a model is loaded and does
            // not follow later changes to Identifier.
            private set
            {
                if (string.Equals(m_channelsString, value, StringComparison.Ordinal))
                    return;

                m_channelsString = value;
                OnPropertyChanged(nameof(ChannelsString));
            }
        }

        public IChannelIdentifier? Identifier
        {
            get => m_channelsIdentifier;
            set
            {
                // The static object.Equals handles nulls and defers to the identifier's own
                // Equals, so assigning an equal identifier raises nothing.
                if (object.Equals(m_channelsIdentifier, value))
                    return;

                m_channelsIdentifier = value;
                OnPropertyChanged(nameof(Identifier));
            }
        }

        #endregion Properties

        #region Methods

        public bool MatchesFilter(FilterSettings? filterSettings)
        {
            // With no filter, every row matches.
            if (FilterHelper.IsNullFilter(filterSettings))
                return true;

            return FilterHelper.MatchesFilter(new Dictionary<string, string?>()
            {
                { nameof(VarName), VarName },
                { nameof(ChannelsString), ChannelsString },
            }, filterSettings!);
        }

        public void ConvertFromModel(IRealtimeWordVariable? variable)
        {
            ((IRealtimeWordVariable)this).CopyFrom(variable);

            // Computed from the incoming model rather than from this instance, so the variable
            // passed in must be non-null here.
            ChannelsString = variable.GroupPairString();
        }

        public IRealtimeWordVariable ConvertToModel()
        {
            // Each call returns a new model object, filled by its CopyFrom from this view model.
            var variable = new RealtimeWordVariable();
            variable.CopyFrom(this);

            return variable;
        }

        #endregion Methods
    }
}
