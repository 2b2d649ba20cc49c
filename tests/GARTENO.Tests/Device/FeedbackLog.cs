using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.Base;
using IXRITOR.Messages;

namespace GARTENO.Tests.Device
{
    /// <summary>
    /// Collects the device layer's feedback messages published on the bus after it was made; the bus
    /// delivers later, so a start marker keeps out what earlier tests left queued.
    /// </summary>
    public sealed class FeedbackLog : IDisposable
    {
        private sealed class StartMarker : BaseMessageModel
        {
            public StartMarker() : base("GARTENO.Tests.Device.FeedbackLog.Start") { }
        }

        private readonly List<IFeedbackMessage> _messages = new List<IFeedbackMessage>();
        private readonly StartMarker _marker = new StartMarker();
        private readonly int _subscription;
        private bool _started;

        public FeedbackLog()
        {
            _subscription = FactoryMessageService.Instance.Subscribe(OnMessage, (IMessageFilter)null);
            FactoryMessageService.Instance.Publish(_marker);
        }

        private void OnMessage(IMessageArgs args)
        {
            if (args.Message == _marker) _started = true;
            if (!_started || !(args.Message is IFeedbackMessage message) || message.SystemName != MessageNames.FeedbackMessageName) return;
            lock (_messages)
            {
                _messages.Add(message);
                Monitor.PulseAll(_messages);
            }
        }

        /// <summary>
        /// Waits for the action's first message in the given state (Stop ends every action that could
        /// start) and returns that action's messages up to it.
        /// </summary>
        public IList<IFeedbackMessage> WaitFor(int referenceId, FeedbackStates state, int timeoutMs = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_messages)
            {
                while (true)
                {
                    var ofAction = _messages.Where(m => m.ReferenceId == referenceId).ToList();
                    int end = ofAction.FindIndex(m => m.State == state);
                    if (end >= 0)
                        return ofAction.GetRange(0, end + 1);

                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        throw new TimeoutException($"no {state} message for action {referenceId}");
                    Monitor.Wait(_messages, left);
                }
            }
        }

        public void Dispose()
        {
            FactoryMessageService.Instance.UnSubscribe(_subscription);
        }
    }
}
