/*
 * Writes source rows as an XML document, building the markup text with an XMLElements helper. Open
 * opens the sink and creates the helper from the profile's line separator, then writes the
 * document opening for the table name and the storage's encoding. WriteRow writes one tab-indented
 * record per row, either as a single tag with attributes or as an element holding one child line
 * per field. Close writes the table's closing element, closes the sink and logs. The helper is
 * created only in Open, so WriteRow and Close depend on Open having run.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes an XML document: the table element holds one record element a row, whose fields are
    /// child elements or, when the profile asks, attributes of the record.
    /// </summary>
    public class TargetXML : TargetTextBase
    {
        private readonly XMLTargetDescriptor _targetDescriptor;
        /// <summary>
        /// Null until Open; WriteRow and Close read it.
        /// </summary>
        private XMLElements _xmlElements;

        public TargetXML(string groupName, XMLTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, targetDescriptor, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
        {
            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            Sink_Open(false);
            // The declaration names the writer's encoding, so the sink must be open first.
            _xmlElements = new XMLElements(_targetDescriptor.Profile.LineSeperator);
            TextStorage.Output.Write(_xmlElements.GetDocumentOpen(_targetDescriptor.Profile.TableName, TextStorage.TextEncoding));
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            var output = TextStorage.Output;
            string recordName = _targetDescriptor.Profile.RecordName;

            // Records are indented one tab; in element form each field line is indented two.
            output.Write("\t");
            if (_targetDescriptor.Profile.FieldsAsAttributes)
            {
                // The record tag stays open so its attributes follow on the same line.
                output.Write(_xmlElements.GetTagOpen(recordName));
                // Each attribute is preceded by a space, which separates it from the tag name and
                // from the attribute before it.
                for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
                {
                    output.Write(" ");
                    output.Write(_xmlElements.GetAttribute(sourceSchema[intColumn].Name, dataRow[sourceSchema[intColumn]]));
                }
                // The record's single line is ended here, and the return skips the element form.
                output.WriteLine(_xmlElements.GetTagClose());
                return;
            }

            // Element form: the opening element on its own line, one line per field, then the
            // closing element back at one tab.
            output.WriteLine(_xmlElements.GetElementOpen(recordName));
            for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                output.Write("\t\t");
                output.WriteLine(_xmlElements.GetField(sourceSchema[intColumn].Name, dataRow[sourceSchema[intColumn]]));
            }
            output.Write("\t");
            output.WriteLine(_xmlElements.GetElementClose(recordName));
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            if (TextStorage == null)
                return;

            // The table's closing element is written before Sink_Close, with Write rather than
            // WriteLine, so no line break follows it.
            TextStorage.Output.Write(_xmlElements.GetElementClose(_targetDescriptor.Profile.TableName));
            Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }
    }
}
