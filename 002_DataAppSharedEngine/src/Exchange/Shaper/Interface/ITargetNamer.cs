using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Shaper.Interface
{
    /// <summary>ITargetNamer.</summary>
    public interface ITargetNamer
    {
        /// <summary>Make group name.</summary>
        /// <param name="processorContext">Context for the processor.</param>
        /// <param name="row">The row.</param>
        /// <returns>A string.</returns>
        string MakeGroupName(IProcessorContext processorContext, ITextRow row);
    }
}
