/*
 * Checks how an adapter's configuration splits its data by reading only the column schema of its
 * source, and returns that configuration together with the columns found. The source is opened,
 * its schema read and the source disposed at once, without reading any rows.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.ActionsEdit
{
    public class DetectDelimitersAction : IAsynAction<DetectDelimitersParams, DetectDelimitersResult>
    {
        public void Initialise(
            Monitor<DetectDelimitersParams, DetectDelimitersResult> monitor) {}

        public void Execute(
            Monitor<DetectDelimitersParams, DetectDelimitersResult> monitor)
        {
            monitor.SetMessageTemplate("Checking format");

            ColumnCollection columns;

            using (ISource source = monitor.Parameter.Source.CreateSource())
            {
                // Reading the schema inside the using block means the source is disposed before
                // the result is built, even if OpenSchema throws.
                columns = source.OpenSchema();
            }

            monitor.Result = new DetectDelimitersResult
            {
                Configuration = monitor.Parameter.Source.Configuration,
                Columns = columns
            };

            monitor.SetMessageTemplate("Checked");
        }

        public void Abandon() {}
    }
}
