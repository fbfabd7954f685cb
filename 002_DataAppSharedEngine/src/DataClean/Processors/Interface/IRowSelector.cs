/*
 * Declares a row selector that tests a row for a match and derives a group name string for it.
 * Both calls get the processor context.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Interface
{
    public interface IRowSelector
    {
        Boolean IsRowMatch(
            IProcessorContext processorContext,
            ITextRow row);

        String MakeGroupName(
            IProcessorContext processorContext,
            ITextRow row);
    }
}
