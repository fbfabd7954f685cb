/*
 * Renders a text template over the staged rows into the sink of TargetTextBase. Open builds the
 * presenter over the source schema and the renderer, opens the sink to write from the start, and
 * writes the head. Each WriteRow moves the presenter to the row and writes the row body. Close
 * writes the tail and closes the sink for good.
 */
using System.IO;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using DataApp.Shared.Engine.Scripting.Helper;
using DataApp.Shared.Engine.Scripting.Template;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes the profile's text template (see <see cref="TemplateMacro"/>) over the rows: the part
    /// before "{Repeat:Rows}" when the target opens, the repeated part for each row, and the rest
    /// when it closes. Values are formatted by the profile's script dialect; the table is named by
    /// the output file.
    /// </summary>
    public class TargetTextTemplate : TargetTextBase
    {
        private readonly TextTemplateTargetDescriptor _targetDescriptor;
        private Presenter<DataColumn> _presenter;
        private TemplateRenderer _renderer;

        public TargetTextTemplate(string groupName, TextTemplateTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, targetDescriptor, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
        {
            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            _presenter = new Presenter<DataColumn>(sourceSchema)
            {
                Dialect = RuleHelper.CreateDialect(_targetDescriptor.Profile.ScriptDialect),
                TableName = TargetNameHelper.TableNameWithGroup(Path.GetFileNameWithoutExtension(_targetDescriptor.Name), GroupName)
            };
            _renderer = new TemplateRenderer(_targetDescriptor.Profile.TextTemplate, _presenter);

            // Passing false starts the output afresh instead of appending; Resume is the call that
            // passes true.
            Sink_Open(false);
            TextStorage.Output.Write(_renderer.Render(_renderer.Head));
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            // The presenter must move first so that the row body renders this row's values.
            _presenter.MoveNext(dataRow);
            TextStorage.Output.Write(_renderer.Render(_renderer.RowBody));
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            // If the sink never opened, Close writes no tail and logs nothing.
            if (TextStorage == null)
                return;

            TextStorage.Output.Write(_renderer.Render(_renderer.Tail));
            // The final close writes the extra line and sets the preview output only on success,
            // then drops the sink. A second Close therefore returns at the check above.
            Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }
    }
}
