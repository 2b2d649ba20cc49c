using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IXRITOR.Messages;
using Xunit;

namespace GARTENO.Tests.Model
{
    /// <summary>
    /// Collects the messages published under the given names, for a test to wait on.
    /// </summary>
    internal sealed class BusProbe : IDisposable
    {
        private readonly BlockingCollection<IMessageModel> _received = new BlockingCollection<IMessageModel>();
        private readonly List<int> _ids;

        public BusProbe(params string[] systemNames)
        {
            _ids = systemNames.Select(name => FactoryMessageService.Instance.Subscribe(
                args => _received.Add(args.Message), name, BaseMessageFilter.FilterRules.Match)).ToList();
        }

        public static void Publish(IMessageModel message) => FactoryMessageService.Instance.Publish(message);

        /// <summary>
        /// The next message of type T that passes the filter; earlier ones are dropped.
        /// </summary>
        public T WaitFor<T>(Func<T, bool> filter = null, int timeoutMs = 5000) where T : class
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (_received.TryTake(out var message, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
            {
                if (message is T found && (filter == null || filter(found)))
                    return found;
            }
            Assert.Fail($"No {typeof(T).Name} within {timeoutMs} ms");
            return null;
        }

        public void Dispose()
        {
            _ids.ForEach(FactoryMessageService.Instance.UnSubscribe);
        }
    }
}
