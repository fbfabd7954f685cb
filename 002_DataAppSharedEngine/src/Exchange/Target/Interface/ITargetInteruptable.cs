/*
 * A target that can also be suspended and then resumed.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetInteruptable : ITarget
    {
        void Suspend();

        void Resume();
    }
}
