/*
 * Declares a disposable edit source with a value bag, a size and a position. OpenSchema returns
 * the column collection, and FetchRowText returns one row as a list of strings. The buffer-load
 * action stops reading when FetchRowText returns null.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface ISource : IDisposable
    {
        NameValueBagObject ValueBag { get; }

        Int64 Size { get; }

        Int64 Position { get; }

        ColumnCollection OpenSchema();

        List<String> FetchRowText();

        void Close();
    }
}
