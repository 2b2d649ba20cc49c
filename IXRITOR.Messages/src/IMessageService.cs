using System;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Interface for message publishing and management
    /// </summary>
    public interface IMessageService
    {
        /// <summary>
        /// Starts the MessageService in receiving state (default on creation)
        /// </summary>
        void Start();
        /// <summary>
        /// Stops the MessageService internal threads 
        /// </summary>
        void Stop();
        /// <summary>
        /// Shuts down the MessageService in "hard style" - discontinues all threads
        /// </summary>
        void Destroy();

        /// <summary>
        /// Subscribe for messafe delivery to Observer passed as argument 
        /// </summary>
        /// <param name="msgCallback">Message observer egliable for receiving/consuming messages passing the filter requirements</param>
        /// <param name="msgSysName_FilterMask">Messge filter mask/name. If null or empty ( == null ), a filterRule argument will be overriden and delivery for all messages will be set</param>
        /// <param name="msgFilterRule">Rule applied to SystemName_FilterMask).</param>
        int Subscribe(Action<IMessageArgs> msgCallback, string msgSysName_FilterMask, BaseMessageFilter.FilterRules msgFilterRule = BaseMessageFilter.FilterRules.Match, MessagePriority msgPriority = MessagePriority.High);

        /// <summary>
        /// Subscribe for delivery of messages passing the given filter - IMessageFilter interface
        /// </summary>
        int Subscribe(Action<IMessageArgs> msgCallback, IMessageFilter iFilter = null, MessagePriority msgPriority = MessagePriority.High);
        /// <summary>
        /// Subscribe for delivery of messages passing the given filter
        /// </summary>
        int Subscribe(IMessageObserver obs);

        /// <summary>
        /// Unsubscribe from message delivery
        /// </summary>
        /// <param name="observerId">unique system wide Observer id is returned by subscribe</param>
        void UnSubscribe(int observerId);
        /// <summary>
        /// Publish a message - make it availale to subscribers. 
        /// </summary>
        void Publish(IMessageModel msgModel);

        /// <summary>
        /// Adds a new message args factory to the service. 
        /// </summary>
        bool AddMessageArgsFactory(IFactoryMessageArgs msgArgsFactory);

        /// <summary>
        /// Removes a given factory from the service factory pipeline
        /// </summary>
        void RemoveMessageArgsFactory(string msgFactorySystemName);
    }
}
