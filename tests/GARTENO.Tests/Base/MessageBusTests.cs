/*
 * Checks that the shared message bus delivers a published message only to subscribers whose name
 * filter matches. Three handlers subscribe to the process-wide FactoryMessageService instance, and
 * two messages are published. The second message, "Done", acts as a barrier before the assertions.
 * The subscriptions are removed in a finally block, so later tests on the same bus never see these
 * handlers.
 */
using System.Collections.Concurrent;
using System.Threading;
using IXRITOR.Messages;
using Xunit;

namespace GARTENO.Tests.Base
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so no other "Bus" test publishes on
    /// the singleton while this one runs.
    /// </summary>
    [Collection("Bus")]
    public class MessageBusTests
    {
        private class TestMessage : BaseMessageModel
        {
            public TestMessage(string sysName) : base(sysName) { }
        }

        [Fact]
        public void PublishedMessageReachesOnlySubscribersWhoseFilterMatches()
        {
            var bus = FactoryMessageService.Instance;
            // Concurrent queues, because the handlers may fill them on a thread other than the one
            // that asserts.
            var matched = new ConcurrentQueue<IMessageArgs>();
            var unmatched = new ConcurrentQueue<IMessageArgs>();
            var done = new ManualResetEventSlim();

            var ids = new[]
            {
                bus.Subscribe(a => matched.Enqueue(a), "Tests.Base.Bus.Wanted", BaseMessageFilter.FilterRules.Match),
                bus.Subscribe(a => unmatched.Enqueue(a), "Tests.Base.Bus.Other", BaseMessageFilter.FilterRules.Match),
                bus.Subscribe(a => done.Set(), "Tests.Base.Bus.Done", BaseMessageFilter.FilterRules.Match),
            };
            try
            {
                var message = new TestMessage("Tests.Base.Bus.Wanted");
                bus.Publish(message);
                // Messages are handled one after another, so once Done arrives Wanted has been offered to everyone.
                bus.Publish(new TestMessage("Tests.Base.Bus.Done"));

                Assert.True(done.Wait(5000));
                Assert.Single(matched);
                // Assert.Same requires the subscriber to get the very instance that was published,
                // not an equal copy.
                Assert.Same(message, matched.ToArray()[0].Message);
                Assert.Empty(unmatched);
            }
            finally
            {
                foreach (var id in ids)
                    bus.UnSubscribe(id);
            }
        }
    }
}
