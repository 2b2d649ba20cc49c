/*
 * Holds one realtime bit variable for display and filtering in a grid, and raises a change
 * notification only when a property really changes. ConvertFromModel copies a model in through the
 * interface CopyFrom and then sets the read-only ChannelString from the identifier's name;
 * ConvertToModel builds a new RealtimeBitVariable from this instance. Filtering matches on the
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

    internal class RealtimeBitVariableViewModel : BindableBase, IRealtimeBitVariable, IFilterGridItem
    {
        #region Fields

        private bool m_isPublished;
        private string? m_varName;
        private string? m_channelString;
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

        public string? ChannelString
        {
            get => m_channelString;
            // Only ConvertFromModel assigns it, so it stays null until a model is loaded and does
            // not follow later changes to Identifier.
            private set
            {
                if (string.Equals(m_channelString, value, StringComparison.Ordinal))
                    return;

                m_channelString = value;
                OnPropertyChanged(nameof(ChannelString));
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
                { nameof(ChannelString), ChannelString },
            }, filterSettings!);
        }

        public void ConvertFromModel(IRealtimeBitVariable? variable)
        {
            ((IRealtimeBitVariable)this).CopyFrom(variable);

            // Read from the incoming model after the copy, so both the variable and its Identifier
            // must be non-null here.
            ChannelString = variable.Identifier.Name;
        }

        public IRealtimeBitVariable ConvertToModel()
        {
            // Each call returns a new model object, filled by its CopyFrom from this view model.
            var variable = new RealtimeBitVariable();
            variable.CopyFrom(this);

            return variable;
        }

        #endregion Methods
    }
}
