/*
 * Declares the base of every rule element: it exposes a Parent and a RefreshExecutable call.
 */
namespace DataApp.Shared.Engine.DataClean.Rules.Interface
{
    public interface ICleanRuleElement
    {
        ICleanRuleElement Parent { get; }

        void RefreshExecutable();
    }
}
