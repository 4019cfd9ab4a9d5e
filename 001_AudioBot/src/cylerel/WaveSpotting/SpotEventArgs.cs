using System;

namespace cylerel.WaveSpotting
{
    /// <summary>
    /// Progress of a spot job; a listener sets Cancel to stop it.
    /// </summary>
    public class NewCompletionPercentageEventArgs : EventArgs
    {
        public NewCompletionPercentageEventArgs(float percentage) { Percentage = percentage; }
        public float Percentage { get; private set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A step of a spot job; a listener sets Cancel to stop it.
    /// </summary>
    public class NewPerformedTaskEventArgs : EventArgs
    {
        public NewPerformedTaskEventArgs(string task) { Task = task; }
        public string Task { get; private set; }
        public bool Cancel { get; set; }
    }
}
