/*
 * Tracks the title, IO type and selected channel names of one channel table. Tables coordinate
 * through ActiveTableChangedMessage. Making a table active publishes its TableType, and each
 * subscribed table that receives the message sets its own IsActiveTable by comparing types. A
 * table that becomes inactive clears its selection. Selection changes are published as a
 * SelectionChangedMessage only while the table is active.
 */
using System.Collections.Generic;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Model;
using GARTENO.Model.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsTable.Messages;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsTable
{
    public class ChannelsTableViewModel : ViewModelBase
    {
        #region DefaultValues
        public static class DefaultValues
        {
            public const string Title = "TableTitle";
            public const IoType TableType = default(IoType);
        }
        #endregion DefaultValues

        #region Properties Binding

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private IoType _tableType;
        public IoType TableType
        {
            get => _tableType;
            set
            {
                if (_tableType == value)
                {
                    return;
                }

                _tableType = value;
                OnPropertyChanged(nameof(TableType));
            }
        }

        private bool _isActiveTable;
        public bool IsActiveTable
        {
            get => _isActiveTable;
            set
            {
                if (_isActiveTable == value)
                {
                    return;
                }

                _isActiveTable = value;
                OnPropertyChanged(nameof(IsActiveTable));

                if (_isActiveTable)
                {
                    // If this message is delivered back to the same table, the handler sets
                    // IsActiveTable to true again, and the equality guard ends the cycle.
                    FactoryMessageService.Instance.Publish(new ActiveTableChangedMessage(TableType));
                }
            }
        }

        #endregion Properties Binding

        public ChannelsTableViewModel()
        {
            Title = DefaultValues.Title;
            TableType = DefaultValues.TableType;

            SubscribeMessages();
        }

        #region Messages

        /// <summary>
        /// Subscribes this instance to the message service.
        /// </summary>
        private void SubscribeMessages()
        {
            // The filter string must equal ActiveTableChangedMessage.SystemName, or no message is
            // received.
            FactoryMessageService.Instance.Subscribe(OnActiveTableChangedMsg, "GARTENO.UI.Messages.ActiveTableChanged"
                , BaseMessageFilter.FilterRules.Match, MessagePriority.Low);
        }

        /// <summary>
        /// Callback to the ActiveTableChanged message
        /// </summary>
        /// <param name="msgArgs">The message arguments.</param>
        private void OnActiveTableChangedMsg(IMessageArgs msgArgs)
        {
            var msg = msgArgs?.Message as ActiveTableChangedMessage;
            if (msg == null)
            {
                return;
            }

            // For example, when an Output table becomes active, an Input table sets itself
            // inactive and clears its selection. Two tables with the same TableType would both
            // become active.
            IsActiveTable = msg.TableType == TableType;

            if (!IsActiveTable)
            {
                // The table is already inactive at this point, so DeselectAll publishes nothing.
                DeselectAll();
            }
        }

        #endregion

        #region Channels selection stuff

        /// <summary>
        /// Being a set, it ignores duplicate selections, and removing a name that is absent does
        /// nothing.
        /// </summary>
        private readonly HashSet<string> _selectedChannels = new HashSet<string>();

        public void _innerSelect(string channel)
        {
            _selectedChannels.Add(channel);
        }

        public void _innerDeselect(string channel)
        {
            _selectedChannels.Remove(channel);
        }

        public void Select(string channel)
        {
            _innerSelect(channel);
            NotifyChannelsListChanged();
        }

        public void Deselect(string channel)
        {
            _innerDeselect(channel);
            NotifyChannelsListChanged();
        }

        public void Select(IEnumerable<string> channelsList)
        {
            // A null list adds nothing, but a notification is still published.
            channelsList?.ToList().ForEach(ch => _innerSelect(ch));
            NotifyChannelsListChanged();
        }

        public void Deselect(IEnumerable<string> channelsList)
        {
            channelsList?.ToList().ForEach(ch => _innerDeselect(ch));
            NotifyChannelsListChanged();
        }

        public void ReplaceSelection(IEnumerable<string> channelsList)
        {
            // Clear raises no notification, so the replacement publishes only one message, from
            // Select.
            _selectedChannels.Clear();
            Select(channelsList);
        }

        public void DeselectAll()
        {
            _selectedChannels.Clear();
            NotifyChannelsListChanged();
        }

        private void NotifyChannelsListChanged()
        {
            // Changes made while the table is inactive are kept but not published.
            if (IsActiveTable)
            {
                FactoryMessageService.Instance.Publish(new SelectionChangedMessage(_selectedChannels, TableType));
            }
        }

        #endregion
    }
}
