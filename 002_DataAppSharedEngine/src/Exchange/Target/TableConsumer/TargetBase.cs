/*
 * Provides an abstract output target that receives a source schema, then rows, then a close call,
 * and a concrete target that appends those rows to a stage table owned by the caller. The base
 * holds the group name, the log target and a name/value bag shared with the caller. It takes a
 * preview flag from that bag and writes preview text back into it under ValueCode.PreviewResult.
 * Subclasses supply Open, WriteRow and Close.
 */
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
  public abstract class TargetBase : ITarget
  {
    private readonly string _groupName;
    private NameValueBagObject _valueBag;

    private readonly ILogTarget _logTarget;
    private readonly bool _previewMode;

    protected TargetBase(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
    {
      _groupName = groupName;
      _valueBag = valueBag;
      _logTarget = logTarget;

      // Read once at construction, so a later change to ValueCode.PreviewMode in the bag has no effect on
      // this target.
      _previewMode = ValueBag.GetValue(ValueCode.PreviewMode, false);
    }

    public string GroupName => _groupName;

    /// <summary>
    /// Creates an empty bag on first read when none was passed, so neither the constructor's
    /// PreviewMode read nor SetPreviewOutput ever sees null; TargetBuffer relies on this by passing
    /// null.
    /// </summary>
    protected NameValueBagObject ValueBag => _valueBag ?? (_valueBag = new NameValueBagObject());

    protected ILogTarget LogTarget => _logTarget;

    protected bool PreviewMode => _previewMode;

    public abstract void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema);

    public abstract void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow);

    public abstract void Close(ITaskMonitor monitor, bool bSuccessful);

    protected void SetPreviewOutput(ISinkText sinkText)
    {
      // Only buffered sinks have text to hand back; any other sink leaves ValueCode.PreviewResult
      // unchanged.
      if (sinkText is Sink.SinkText_Buffer sinkBuffer)
        ValueBag[ValueCode.PreviewResult] = sinkBuffer.Result;
    }

    protected void SetPreviewOutput(string outputText)
    {
      ValueBag[ValueCode.PreviewResult] = outputText;
    }
  }
}

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
  /// <summary>
  /// Collects rows into the StageTable given to its constructor, which the caller keeps and reads
  /// afterwards; Close does nothing, so the table stays as filled.
  /// </summary>
  public class TargetBuffer : TargetBase
  {
    private readonly StageTable _bufferTable;

    /// <summary>
    /// Passes no group name, bag or log target, so LogTarget is null here and the bag is the empty
    /// one that ValueBag creates.
    /// </summary>
    public TargetBuffer(StageTable previewTable) : base(string.Empty, null, null)
      => _bufferTable = previewTable;

    public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
      => _bufferTable.Columns.AddShadowCopy(sourceSchema);

    public override void WriteRow(
      ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
      => _bufferTable.Rows.Add(_bufferTable.CreateRow(dataRow, true));

    public override void Close(ITaskMonitor monitor, bool bSuccessful) { }
  }
}
