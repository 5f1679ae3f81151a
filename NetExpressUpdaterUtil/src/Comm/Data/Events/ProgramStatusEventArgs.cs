using System;

namespace NetExpressUpdaterUtil.Comm.Data.Events
{
    public class ProgramStatusEventArgs : EventArgs
    {
        public ProgramStatusEventArgs(FeedbackObj feedback)
        {
            Feedback = feedback;
        }

        public FeedbackObj Feedback { get; private set; }
    }

    public delegate void ProgramExecutionStartedEventHandler(object sender, EventArgs e);

    public delegate void ProgramExecutionFailedEventHandler(object sender, EventArgs e);

    public delegate void StatusChangedEventHandler(object sender, ProgramStatusEventArgs e);
}
