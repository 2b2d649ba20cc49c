/*
 * Keeps a running flag for the UI's blocking commands by listening on the message bus. For each
 * request/completion pair in CommandPairs, a request adds the request name to a locked set and its
 * completion removes it. HasSomeCommandRunning reports whether that set is non-empty, and
 * PropertyChanged for it fires only when the set turns from empty to non-empty or back. Live data
 * enabled and disabled messages drive IsLiveDataEnabled separately and never count as a running
 * command.
 */
using System.Collections.Generic;
using GARTENO.Model.Utils;
using GARTENO.UI.Interfaces.Helpers;

using IXRITOR.Messages;

using UiMessages = GARTENO.Model.SystemNames.Messages.UserInterface;


namespace GARTENO.UI.Helpers
{
    /// <inheritdoc cref="IBlockingCommandTracker" />
    /// <remarks>
    /// A blocking command runs from its request message until its completion message; the model
    /// publishes the completion on success and on failure alike. Live data is reported on its own.
    /// </remarks>
    internal class BlockingCommandTracker : BindableBase, IBlockingCommandTracker
    {
        #region Singleton

        private static IBlockingCommandTracker _blockingCommandTracker;

        /// <summary>
        /// Get the instance of <see cref="IBlockingCommandTracker" />; the first call subscribes it.
        /// </summary>
        public static IBlockingCommandTracker Instance
        {
            get
            {
                // The first access builds the instance and subscribes it before storing it, so the
                // stored instance already has its handlers; later accesses return it unchanged.
                if (_blockingCommandTracker == null)
                {
                    var tracker = new BlockingCommandTracker();
                    tracker.SubscribeMessages();
                    _blockingCommandTracker = tracker;
                }
                return _blockingCommandTracker;
            }
        }

        protected BlockingCommandTracker()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Request message name → completion message name of each blocking command.
        /// </summary>
        private static readonly Dictionary<string, string> CommandPairs = new Dictionary<string, string>
        {
            { UiMessages.Configuration.Download, UiMessages.Configuration.DownloadCompleted },
            { UiMessages.Configuration.Upload, UiMessages.Configuration.UploadCompleted },
            { UiMessages.Device.Discovery, UiMessages.Device.DiscoveryCompleted },
            { UiMessages.Device.UpdateFirmware, UiMessages.Device.UpdateFirmwareCompleted },
            { UiMessages.Reports.Print, UiMessages.Reports.PrintCompleted },
        };

        /// <summary>
        /// Request names of the commands running now; a repeated request (discovery publishes one
        /// per port) leaves it running once.
        /// </summary>
        private readonly HashSet<string> _runningCommands = new HashSet<string>();

        /// <summary>
        /// Read under the same lock SetRunning writes under, so the count is never read partway
        /// through an update.
        /// </summary>
        public bool HasSomeCommandRunning
        {
            get
            {
                lock (_runningCommands)
                {
                    return _runningCommands.Count > 0;
                }
            }
        }

        private bool _isLiveDataEnabled;

        public bool IsLiveDataEnabled
        {
            get => _isLiveDataEnabled;
            private set
            {
                // Repeated Enabled or Disabled messages leave the value alone and raise no
                // PropertyChanged.
                if (_isLiveDataEnabled == value)
                {
                    return;
                }

                _isLiveDataEnabled = value;
                OnPropertyChanged(nameof(IsLiveDataEnabled));
            }
        }

        #endregion

        #region Events

        private void SubscribeMessages()
        {
            foreach (var pair in CommandPairs)
            {
                // Both handlers key the set by the request name, so the completion removes exactly
                // the entry the request added.
                var started = pair.Key;
                FactoryMessageService.Instance.Subscribe(msgArgs => SetRunning(started, true), pair.Key, BaseMessageFilter.FilterRules.Match, MessagePriority.High);
                FactoryMessageService.Instance.Subscribe(msgArgs => SetRunning(started, false), pair.Value, BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            }

            // Live data has its own flag and no entry in the running set, so it never affects
            // HasSomeCommandRunning.
            FactoryMessageService.Instance.Subscribe(msgArgs => IsLiveDataEnabled = true, UiMessages.LiveData.Enabled, BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(msgArgs => IsLiveDataEnabled = false, UiMessages.LiveData.Disabled, BaseMessageFilter.FilterRules.Match, MessagePriority.High);
        }

        private void SetRunning(string command, bool running)
        {
            bool changed;
            lock (_runningCommands)
            {
                // Example: Download starts (count 0 to 1, changed), Upload starts (1 to 2,
                // unchanged), Download completes (2 to 1, unchanged), Upload completes (1 to 0,
                // changed); a completion with no matching request removes nothing and changes
                // nothing.
                var wasRunning = _runningCommands.Count > 0;
                if (running)
                    _runningCommands.Add(command);
                else
                    _runningCommands.Remove(command);
                changed = wasRunning != _runningCommands.Count > 0;
            }

            // The notification is raised after the lock is released, so handlers that read
            // HasSomeCommandRunning run outside the lock.
            if (changed)
            {
                OnPropertyChanged(nameof(HasSomeCommandRunning));
            }
        }

        #endregion
    }
}
