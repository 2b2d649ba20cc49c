using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using NLog;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Process-wide singleton: one high-priority thread filters each published message and calls
    /// High observers directly, and it hands Low observers to a second thread through a bag.
    /// </summary>
    internal class MessageService : IMessageService
    {
        #region Singletone

        protected static readonly MessageService _instance = null; // default instance : static constructor
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public static MessageService Instance { get { return _instance; } }

        static MessageService()
        {
            // Created in the static constructor, so the worker threads start the first time the
            // type is touched.
            _instance = new MessageService();
        }

        #endregion

        #region DataMembers

        protected ConcurrentQueue<IMessageModel> _msgToNotify;

        /// <summary>
        /// All observers are bucketed here .
        /// Used for iterating thru all registered observers for a given message.
        /// </summary>
        protected ConcurrentDictionary<int, IMessageObserver> _observers;

        /// <summary>
        /// An unordered bag, so low-priority deliveries carry no ordering guarantee relative to
        /// each other or to publish order.
        /// </summary>
        ConcurrentBag<KeyValuePair<IMessageArgs, IMessageObserver>> _lowPriorityObservers;

        /// <summary>
        /// Thread which handles HighPriority observers
        /// </summary>
        protected Thread _highPriorityNotifier;

        /// <summary>
        /// Thread which handles LowPriory observers.
        /// </summary>
        protected Thread _lowPriorityNotifier;

        protected InnerThreadData _highPriorityData;

        protected InnerThreadData _lowPriorityData;

        /// <summary>
        /// Default MessageArgs factory
        /// </summary>
        private IFactoryMessageArgs _msgArgsDefaultFactory;

        /// <summary>
        /// List of custom msg args factories
        /// </summary>
        private List<IFactoryMessageArgs> _msgArgsCustomFactories;

        #endregion

        #region Construction / Initialization

        private ManualResetEvent _shutdownEvent = new ManualResetEvent(false);

        /// <summary>
        /// Starts signalled, so the service delivers right after construction without a call to
        /// Start.
        /// </summary>
        private ManualResetEvent _runningEvent = new ManualResetEvent(true);

        protected MessageService()
        {
            _msgToNotify = new ConcurrentQueue<IMessageModel>();
            _observers = new ConcurrentDictionary<int, IMessageObserver>();
            _lowPriorityObservers = new ConcurrentBag<KeyValuePair<IMessageArgs, IMessageObserver>>();
            _msgArgsCustomFactories = new List<IFactoryMessageArgs>();
            _msgArgsDefaultFactory = new DefaultFactoryMessageArgs();
            StartInnerThreads();
        }

        public void Start()
        {
            _runningEvent.Set();
        }

        public void Stop()
        {
            // Only pauses the workers before their next cycle; published messages keep queuing and
            // are delivered after Start.
            _runningEvent.Reset();
        }

        public void Destroy()
        {
            // Order matters: shutdown is flagged first, then running is released so paused workers
            // can pass their wait and see the flag, then they are woken and joined.
            _shutdownEvent.Set();
            _runningEvent.Set();
            StopInnerThreads();
        }
        #endregion

        #region Public Interface for MessageService

        public int Subscribe(Action<IMessageArgs> msgCallback, string msgSysName_FilterMask, BaseMessageFilter.FilterRules msgFilterRule = BaseMessageFilter.FilterRules.Match , MessagePriority msgPriority = MessagePriority.High)
        {
            BaseMessageFilter tmpFilter = new BaseMessageFilter(msgSysName_FilterMask, msgFilterRule);
            return Subscribe(msgCallback, tmpFilter, msgPriority);
        }

        public int Subscribe(Action<IMessageArgs> msgCallback, IMessageFilter iFilter = null, MessagePriority msgPriority = MessagePriority.High)
        {
            if (iFilter == null)
            {
                iFilter = new BaseMessageFilter(String.Empty, BaseMessageFilter.FilterRules.All);
            }
            MessageObserver observer = new MessageObserver(msgCallback, iFilter, msgPriority);
            return Subscribe(observer);
        }

        public int Subscribe(IMessageObserver obs)
        {
            // The same observer object subscribed twice keeps a single entry, keyed by its id.
            _observers.AddOrUpdate(obs.ObserverId, obs, (key, oldObserver) => { return obs; } );
            return obs.ObserverId;
        }

        public void UnSubscribe(int observerId)
        {
            IMessageObserver obs;
            // Unknown ids are ignored. A message being dispatched may still reach the removed
            // observer, since enumeration of a ConcurrentDictionary is not a snapshot.
            _observers.TryRemove(observerId, out obs);
            return;
        }

        public void Publish(IMessageModel msgModel)
        {
            _msgToNotify.Enqueue(msgModel);
            // An AutoResetEvent absorbs repeated sets, so several publishes can wake the thread
            // once; the loop below re-arms itself while the queue still has items.
            _highPriorityData?.WakeupEvent.Set(); // notify worker thread that there is a new message to handle 
        }
        #endregion

        #region Thread function

        protected void ThreadMain(object param)
        {
            InnerThreadData td = (param as InnerThreadData);

            // Main thread loop
            while (true)
            {
                td.WakeupEvent.WaitOne(); // wait for an event that thread should perform the thread core operation                   
                // Blocks here while Stop is in effect; a wakeup received meanwhile is kept and
                // acted on after Start.
                _runningEvent.WaitOne(); // wait if lock is placed (we really use ManualResetEvent with timeout === Timeout.Infinite)
                if (_shutdownEvent.WaitOne(0)) break; // // check if destructor is called 

                // ThreadMain doing its core stuff                   
                bool doRecalc = td.ThreadCoreFunction(); // real work happens here                    

                td.CycleCompleted.Set();
                // A true result re-signals the thread so it drains one item per cycle until the
                // core function reports empty.
                if (doRecalc) td.WakeupEvent.Set(); // there are more thingys to be calculated - recalculate 
            }
            return;
        }

        protected virtual void StartInnerThreads()
        {
            _highPriorityData = new InnerThreadData();
            _highPriorityData.ThreadCoreFunction = ThreadCore_HighPriority;
            
            _lowPriorityData = new InnerThreadData();
            _lowPriorityData.ThreadCoreFunction = ThreadCore_LowPriority;

            _highPriorityNotifier = new Thread(() => ThreadMain(_highPriorityData))
            {
                Name = "MessageService.MsgNotifier.HighPriority",
                IsBackground = true,
            };

            _lowPriorityNotifier = new Thread(() => ThreadMain(_lowPriorityData))
            {
                Name = "MessageService.MsgNotifier.LowPriority",
                IsBackground = true,
            };
            
            _highPriorityNotifier.Start();
            _lowPriorityNotifier.Start();
        }

        protected virtual void StopInnerThreads()
        {
            _highPriorityData?.WakeupEvent.Set();
            // Waits at most 5 seconds per thread; a handler that is still running is left behind
            // as a background thread.
            if (_highPriorityNotifier != null && _highPriorityNotifier.IsAlive) _highPriorityNotifier.Join(5 * 1000);

            _lowPriorityData?.WakeupEvent.Set();
            if (_lowPriorityNotifier != null && _lowPriorityNotifier.IsAlive) _lowPriorityNotifier.Join(5 * 1000);
        }

        #endregion

        protected bool ThreadCore_HighPriority()
        {
            IMessageModel msgModel;
            if (!_msgToNotify.TryDequeue(out msgModel))
            {
                // no messages to filter & deliver . dont do anything time consuming
                return false;
            }

            // Args are built lazily, so a message with no subscribers never calls a factory.
            IMessageArgs msgArgs = null; // will be created upon 1st filter match on the msg. if no matches for this msg - do not create the msgArgs at all 
            bool lowPriorityObserverExists = false;

            foreach (var item in _observers)
            {
                // obs = { kvp.Key = int observer id,       kvp.Value= IMessageObserver observeInterface }
                IMessageObserver obs = item.Value;
                // Each matching observer gets freshly created args for the filter check of the
                // next observer, so observers never share one args object.
                msgArgs = msgArgs ?? GetMessageArgsFromRegisteredFactories(msgModel);

                // check if this is the observer we are looking for and fire the Handler if we can now - or enqueue and wait for processing by low priority thread
                if (obs.Filter.Apply(msgArgs))
                {
                    if (obs.Priority == MessagePriority.Low)
                    {
                        // The same args instance is queued, so the low thread later sees the args
                        // used for this filter check.
                        _lowPriorityObservers.Add(new KeyValuePair<IMessageArgs, IMessageObserver>(msgArgs, obs));
                        lowPriorityObserverExists = true;
                    }
                    else
                    {
                        NotifyMsgToObserver(msgArgs, obs);
                    }
                        
                    msgArgs = null; // set the ground for creating another msgArgs for another observer
                    continue;
                }
            }

            // fire an event for the LowPriority thread - it has observers to empty
            if (lowPriorityObserverExists) _lowPriorityData?.WakeupEvent.Set();
            
            // True even when nothing matched, so the thread tries the queue again until it is
            // empty.
            return true;
        }

        protected bool ThreadCore_LowPriority()
        {
            KeyValuePair<IMessageArgs, IMessageObserver> pair;
            // An empty bag ends the cycle and returns the thread to waiting.
            if (!_lowPriorityObservers.TryTake(out pair)) return false;

            // we have an observer to empty
            IMessageArgs msgArgs = pair.Key;
            IMessageObserver obs = pair.Value;
            NotifyMsgToObserver(msgArgs, obs);
            return true;
        }

        protected void NotifyMsgToObserver(IMessageArgs msgArgs, IMessageObserver obs)
        {
            try
            {
                obs.Handler(msgArgs);
            }
            catch (Exception ex)
            {
                // Handler exceptions are logged and swallowed, so one failing observer never stops
                // delivery to the others or kills the worker thread.
                _logger.Error(ex, "NotifyMsgToObserver error. Observer id: " + obs.ObserverId);
            }
        }

        #region IMessageService -> MessageArgsFactory APIs

        protected IMessageArgs GetMessageArgsFromRegisteredFactories(IMessageModel msgModel)
        {            
            IMessageArgs retVal = null;

            // howto take the message args ?            
            IFactoryMessageArgs[] factories;
            lock (_msgArgsCustomFactories) factories = _msgArgsCustomFactories.ToArray();
            foreach (IFactoryMessageArgs factory in factories)
            {
                retVal = factory.GetMessageArgs(msgModel);
                // Factories are tried in insertion order; the first non-null result wins.
                if (retVal != null) break; // get message args from first op
            }

            // The default factory always wraps the model, so the result is never null.
            if (retVal == null) retVal = _msgArgsDefaultFactory.GetMessageArgs(msgModel); // fallback to default instance

            return retVal;
        }

        public IReadOnlyList<IFactoryMessageArgs> MessageArgsFactories { get { return _msgArgsCustomFactories.AsReadOnly(); } }

        public bool AddMessageArgsFactory(IFactoryMessageArgs msgArgsFactory)
        {
            if (msgArgsFactory == null) return false;
            bool retVal = false;
            lock (_msgArgsCustomFactories)
            {
                // A factory with the same SystemName is removed first and the new one is appended at
                // the end, which changes its place in the lookup order; returns true only for a
                // replacement.
                if (_msgArgsCustomFactories.Any(maf => maf.SystemName == msgArgsFactory.SystemName)) 
                { // factory with such a system name already exists - remove it
                    RemoveMessageArgsFactory(msgArgsFactory.SystemName);
                    retVal = true;
                }
                _msgArgsCustomFactories.Add(msgArgsFactory);
            }
            return retVal;
        }

        public void RemoveMessageArgsFactory(IFactoryMessageArgs msgFactory)
        {
            RemoveMessageArgsFactory(msgFactory?.SystemName);
        }

        public void RemoveMessageArgsFactory(string msgFactorySystemName)
        {
            // SingleOrDefault throws if two factories share a name; AddMessageArgsFactory keeps
            // names unique.
            lock (_msgArgsCustomFactories)
            {
                IFactoryMessageArgs msgFactory = _msgArgsCustomFactories.SingleOrDefault(maf => maf.SystemName == msgFactorySystemName);
                _msgArgsCustomFactories.Remove(msgFactory);
            }
        }

        #endregion

        #region Utility class
        internal class InnerThreadData
        {
            public Func<bool> ThreadCoreFunction;
            /// <summary>
            /// Auto-reset so that each wakeup admits one cycle.
            /// </summary>
            public AutoResetEvent WakeupEvent = new AutoResetEvent(false);
            public AutoResetEvent CycleCompleted = new AutoResetEvent(false);
        }
        #endregion
    }
}
