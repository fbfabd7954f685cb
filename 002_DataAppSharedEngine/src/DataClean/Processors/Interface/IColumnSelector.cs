/*
 * Declares a column selector. IsColumnMatch decides whether a column is selected, with the
 * processor context available.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Interface
{
    public interface IColumnSelector
    {
        Boolean IsColumnMatch(
            IProcessorContext processorContext,
            IDataColumn column);
    }
}
