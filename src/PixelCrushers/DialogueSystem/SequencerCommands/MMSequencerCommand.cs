using System;
using uFrame.Kernel;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// A sequencer command on the kernel's event aggregator. Subscriptions made with
    /// DisposeWith(this) end when Stop destroys the command.
    /// </summary>
    public class MMSequencerCommand : SequencerCommand
    {
        public void Publish(object evt)
        {
            uFrameKernel.EventAggregator.Publish(evt);
        }

        public IObservable<TEvent> OnEvent<TEvent>()
        {
            return uFrameKernel.EventAggregator.GetEvent<TEvent>();
        }
    }
}
