/*
 * Declares a disposable row source: a value bag, OpenSchema returning stage columns, and FetchRow,
 * which fills a SourceData supplied by the caller and returns a Boolean.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using System;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISource : IDisposable
    {
        NameValueBagObject ValueBag { get; }

        StageColumnCollection OpenSchema();

        Boolean FetchRow(
            SourceData rowData);

        void Close();
    }
}
