/*
 * Setup subscribes four effect commands, each to its own virtual handler. Every handler is empty
 * here, so a command has no effect until a subclass overrides its handler.
 */
using System;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class FxServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            // Each command stream is tied to exactly one handler, so a subclass that subscribes
            // the same command again would run alongside these.
            OnEvent<ControlFxCommand>().Subscribe(ControlFxCommandHandler);
            OnEvent<GenerateFxToTargetCommand>().Subscribe(GenerateFxToTargetCommandHandler);
            OnEvent<ClearFxCommand>().Subscribe(ClearFxCommandHandler);
            OnEvent<GenerateFxCommand>().Subscribe(GenerateFxCommandHandler);
        }

        public virtual void ControlFxCommandHandler(ControlFxCommand data)
        {
        }

        public virtual void GenerateFxToTargetCommandHandler(GenerateFxToTargetCommand data)
        {
        }

        public virtual void ClearFxCommandHandler(ClearFxCommand data)
        {
        }

        public virtual void GenerateFxCommandHandler(GenerateFxCommand data)
        {
        }
    }
}
