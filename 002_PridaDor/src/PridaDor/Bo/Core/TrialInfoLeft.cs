/*
 * Snapshot of the trial time left: an end date and, when UseLaunchesLimit is set, a launch count
 * with its maximum. All four values are plain settable state; nothing here checks them against
 * each other.
 */
using System;

namespace PridaDor.Bo.Core
{
    public class TrialInfoLeft
    {
        /// <summary>
        /// Stays at DateTime.MinValue if never set, because the parameterless constructor assigns
        /// nothing.
        /// </summary>
        private DateTime trialEndDate;
        private bool useLaunchesLimit;
        private int launches;
        private int launchesMax;

        public TrialInfoLeft()
        {
        }

        public DateTime TrialEndDate
        {
            get { return this.trialEndDate; }
            set { this.trialEndDate = value; }
        }

        public bool UseLaunchesLimit
        {
            get { return this.useLaunchesLimit; }
            set { this.useLaunchesLimit = value; }
        }

        public int Launches
        {
            get { return this.launches; }
            set { this.launches = value; }
        }

        public int LaunchesMax
        {
            get { return this.launchesMax; }
            set { this.launchesMax = value; }
        }
    }
}
