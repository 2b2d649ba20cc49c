/*
 * Turns operation progress into percentages inside a MinPercentage..MaxPercentage window and
 * publishes a progress message only when the clamped value changes. Counts or 0–1 fractions are
 * scaled, then clamped and deduplicated in NotifyPercentage. Optional part names split work into
 * parts, and every message carries the current part number, part count and part name.
 */
using GARTENO.Device.Messages.FluentSyntax;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Device.Messages.Helpers
{
    internal interface IProgressHelper
    {
        int MinPercentage { get; set; }
        int MaxPercentage { get; set; }
        void NotifyProgress(int current, int max);
        void NotifyProgress(double progress);
        void NotifyPercentage(int percentage);
        int NumParts { get; }
        int CurrentPart { get; }
        void SetParts(IEnumerable<string> partNames);
        void GotoNextPart();
    }

    internal class ProgressHelper : IProgressHelper
    {
        readonly IDeviceFeedback _feedbackHelper;

        public int MinPercentage { get; set; } = 0;
        public int MaxPercentage { get; set; } = 100;

        public int CurrentPart { get; private set; } = 1;

        protected ProgressHelper(IDeviceFeedback feedbackHelper)
        {
            _feedbackHelper = feedbackHelper;
        }

        public static IProgressHelper CreateFrom(IDeviceFeedback feedbackHelper)
        {
            return new ProgressHelper(feedbackHelper);
        }

        /// <summary>
        /// Starts at -1, outside the default 0..100 window, so the first clamped percentage is
        /// sent.
        /// </summary>
        private int lastPercentage = -1;

        /// <summary>
        /// Example: current 3 and max 4 in the default 0..100 window give 0.75, which becomes 75
        /// percent.
        /// </summary>
        public void NotifyProgress(int current, int max)
        {
            double progress = current / (double)max;

            NotifyProgress(progress);
        }

        public void NotifyProgress(double progress)
        {
            // Example: with a 20..60 window and progress 0.5, the result is 20 + 40 * 0.5 = 40.
            // The cast truncates toward zero.
            int percentage = (int)(MinPercentage + (MaxPercentage - MinPercentage) * progress);

            NotifyPercentage(percentage);
        }

        public void NotifyPercentage(int percentage)
        {
            percentage = Math.Max(percentage, MinPercentage);
            percentage = Math.Min(percentage, MaxPercentage);

            if (lastPercentage != percentage)
            {
                SendProgressMsg(percentage);

                lastPercentage = percentage;
            }
        }

        /// <summary>
        /// Without part names the helper counts as one part. PartNames is enumerated again on each
        /// access.
        /// </summary>
        public int NumParts => PartNames?.Count() ?? 1;

        IEnumerable<string> PartNames;

        private string CurrentPartName()
        {
            if (PartNames != null && PartNames.Count() >= CurrentPart)
            {
                return PartNames.ElementAt(CurrentPart - 1);
            }

            return String.Empty;
        }

        public void SetParts(IEnumerable<string> partNames)
        {
            PartNames = partNames;
        }

        /// <summary>
        /// Example with three parts while on part 1: MaxPercentage is sent for part 1, the part
        /// moves to 2, and MinPercentage is sent for it. On the last part, only MaxPercentage is
        /// sent.
        /// </summary>
        public void GotoNextPart()
        {
            if (CurrentPart <= NumParts)
            {
                NotifyPercentage(MaxPercentage);
            }

            if (CurrentPart < NumParts)
            {
                CurrentPart++;

                lastPercentage = -1;

                NotifyPercentage(MinPercentage);
            }
        }

        private void SendProgressMsg(int percentage)
        {
            _feedbackHelper.Send.ProgressMsg(percentage, CurrentPart, NumParts, CurrentPartName());
        }
    }
}
