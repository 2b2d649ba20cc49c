/*
 * Display model for one feedback entry, built from a NewUserFeedbackMessage. It copies the text,
 * Guid, timeout and categories, and chooses the title and message brushes by feedback type. When
 * the timeout is positive, it starts a timer that later publishes a DestroyUserFeedbackMessage
 * with the entry's Guid. UpdateFrom can run again on the same instance; it overwrites the fields
 * and restarts the timer.
 */
using IXRITOR.Messages;
using GARTENO.Model.Localization;
using GARTENO.Model.Messages.UserFeedback;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Media;

namespace GARTENO.UI.Windows.Main
{
    class UserFeedback
    {
        public string Guid { get; protected set; }
        public string Title { get; protected set; }
        public string Message { get; protected set; }
        public int Timeout { get; protected set; }
        public ISet<string> Categories { get; set; }
        public Brush TitleBackground { get; protected set; }
        public Brush MessageBackground { get; protected set; }

        /// <summary>
        /// Holds at most one timer; StartAutoHideTimer disposes the previous timer before creating
        /// the next.
        /// </summary>
        System.Timers.Timer _timer;

        public UserFeedback(NewUserFeedbackMessage feedbackMsg)
        {
            UpdateFrom(feedbackMsg);
        }

        public void UpdateFrom(NewUserFeedbackMessage feedbackMsg)
        {
            // A null message changes nothing, so constructing from null leaves the text null and
            // Timeout at 0.
            if (feedbackMsg == null)
                return;

            Title = feedbackMsg.FeedbackType.Localize();
            Message = feedbackMsg.Message;
            Guid = feedbackMsg.Guid;
            Timeout = feedbackMsg.Timeout;
            Categories = feedbackMsg.Categories;
            // A type outside these three cases keeps the brushes as they were, which is null on
            // first construction.
            switch(feedbackMsg.FeedbackType)
            {
                case NewUserFeedbackMessage.FeedbackTypes.Info:
                    TitleBackground = (SolidColorBrush)new BrushConverter().ConvertFrom("#0D3EE0");
                    MessageBackground = new SolidColorBrush(Colors.RoyalBlue);
                    break;
                case NewUserFeedbackMessage.FeedbackTypes.Warning:
                    TitleBackground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF6400");
                    MessageBackground = new SolidColorBrush(Colors.DarkOrange);
                    break;
                case NewUserFeedbackMessage.FeedbackTypes.Error:
                    TitleBackground = new SolidColorBrush(Colors.DarkRed);
                    MessageBackground = new SolidColorBrush(Colors.Red);
                    break;
            }

            StartAutoHideTimer();
        }

        private void StartAutoHideTimer()
        {
            if (Timeout <= 0)
                return;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            _timer = new Timer();
            // Without a SynchronizingObject, System.Timers.Timer raises Elapsed on a thread-pool
            // thread, not the UI thread.
            _timer.Elapsed += (sender, e) => TimerElapsed(this);
            // Timeout is in seconds; for example, 5 gives an Interval of 5000 ms.
            _timer.Interval = (Timeout * 1000);
            _timer.Start();
        }

        private static void TimerElapsed(UserFeedback feedback)
        {
            // Stopping here makes the timer fire only once. The Guid is read when the timer fires,
            // so it is the Guid from the latest update.
            feedback._timer.Stop();
            FactoryMessageService.Instance.Publish(new DestroyUserFeedbackMessage { Guid = feedback.Guid });
        }
    }
}
