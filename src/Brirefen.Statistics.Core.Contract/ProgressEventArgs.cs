/*
 * Immutable progress snapshot for initialization and sync events.
 */
using System;

namespace Brirefen.Statistics.Core.Contract
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int totalSteps, int stepsDone)
        {
            TotalSteps = totalSteps;
            StepsDone = stepsDone;
        }

        public int TotalSteps { get; }

        public int StepsDone { get; }

        /// <summary>
        /// The percentage is an integer and is truncated, so 2 of 3 steps gives 66. A TotalSteps of
        /// zero gives 0 instead of dividing by zero.
        /// </summary>
        public int PercentageDone => TotalSteps == 0 ? 0 : StepsDone * 100 / TotalSteps;
    }
}
