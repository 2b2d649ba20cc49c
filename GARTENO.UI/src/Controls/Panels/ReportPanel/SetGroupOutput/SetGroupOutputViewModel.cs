/*
 * Holds the current value of one output group and keeps it up to date from RealtimeOutputsUpdated
 * messages. A value of -1 means disabled; IsEnabled is derived from that, and it is also the
 * starting value, so the control stays disabled until the first message that holds this group
 * arrives. Changes to Value raise change notifications, which the view uses to redraw.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.LiveData;
using GARTENO.UI.Base;
using System;
using System.Windows;

namespace GARTENO.UI.Controls.Panels.ReportPanel.SetGroupOutput
{
    public class SetGroupOutputViewModel : ViewModelBase
    {
        public static class DefaultValues
        {
            public const char Group = 'A';
            public const int DisabledValue = -1;
            public const int StartValue = -1;
        }

        #region GROUP

        char _group = DefaultValues.Group;

        public char Group
        {
            get => _group;
            set
            {
                if (_group == value)
                    return;
                SetProperty(ref _group, value);
            }
        }
        #endregion

        #region VALUE

        int _value = DefaultValues.StartValue;

        public int Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;
                SetProperty(ref _value, value);
                // IsEnabled depends only on Value, so its change is raised here.
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
        #endregion

        public bool IsEnabled { get => Value != DefaultValues.DisabledValue; }

        public SetGroupOutputViewModel()
        {
            SubscribeMessages();
        }

        void SubscribeMessages()
        {
            // Subscribes only to messages whose topic fully matches the RealtimeOutputs.Updated
            // name.
            FactoryMessageService.Instance.Subscribe(OnRealtimeOutputsUpdatedMsg, "GARTENO.Model.Messages.LiveData.RealtimeOutputs.Updated", BaseMessageFilter.FilterRules.FULL_MATCH, MessagePriority.HIGH);
        }

        private void OnRealtimeOutputsUpdatedMsg(IMessageArgs msgArgs)
        {
            var outputsMsg = (msgArgs?.Message) as RealtimeOutputsUpdatedMessage;
            if (outputsMsg == null)
                return;

            // Messages that have no entry for this view model's Group are ignored, so several
            // groups can share one message.
            if (outputsMsg.OutputValues == null || !outputsMsg.OutputValues.ContainsKey(Group))
                return;

            // Invoke runs the assignment on the UI thread and blocks until it is done, because
            // setting Value raises notifications that the view handles on that thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Value = outputsMsg.OutputValues[Group];
            });
        }
    }
}
