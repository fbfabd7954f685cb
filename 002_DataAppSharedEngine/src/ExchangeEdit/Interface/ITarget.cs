/*
 * Declares a disposable edit target: Open takes the destination schema, WriteRow takes the schema
 * and a Row, and Close takes a success flag.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface ITarget : System.IDisposable
    {
        void Open(
            IColumnCollection destSchema);

        void WriteRow(
            IColumnCollection destSchema,
            Row dataRow);

        void Close(
            bool bSuccessful);
    }
}
