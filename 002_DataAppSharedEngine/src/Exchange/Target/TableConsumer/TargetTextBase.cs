using System.Text;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Text targets written through a stream container: the sink is opened on the group's file
    /// (under the container's folder), or on a buffer in preview mode, can be suspended and resumed
    /// (appending), and hands its text back as the preview result when it closes successfully.
    /// </summary>
    public abstract class TargetTextBase : TargetBase, ITargetInteruptable
    {
        private readonly ITargetDescriptor _targetDescriptor;
        private ISinkText _textStorage;

        protected TargetTextBase(string groupName, ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(groupName, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public ISink Storage => _textStorage;

        protected ISinkText TextStorage => _textStorage;

        protected ITargetInstanceDescriptorText Profile => (ITargetInstanceDescriptorText)_targetDescriptor.Profile;

        public void Suspend() => Sink_Close(false, false);

        public void Resume() => Sink_Open(true);

        protected void Sink_Open(bool appendText)
        {
            if (_textStorage == null)
            {
                var encoding = ValueBag.GetValue(ValueCode.TextEncoding, (Encoding)null);
                var textEncoding = Profile.CreateEncoding(encoding);
                var strFileName = TargetNameHelper.FileNameWithGroup(_targetDescriptor.Location, GroupName);

                if (_targetDescriptor.Container is ITargetContainerDescriptorStream targetContainer)
                {
                    if (PreviewMode)
                        _textStorage = new Sink.SinkText_Buffer(textEncoding);
                    else
                        _textStorage = targetContainer.CreateSink(targetContainer.RebaseTargetPath(strFileName), textEncoding, Profile.LineSeperator);
                }
            }

            _textStorage.OutputOpen(appendText);
        }

        /// <summary>Closes the sink: for good (with the extra line when asked and the run succeeded), or to suspend.</summary>
        protected void Sink_Close(bool finalClose, bool bSuccessful)
        {
            if (_textStorage == null)
                return;

            if (finalClose && bSuccessful && Profile.AppendExtraLine)
                _textStorage.Output.WriteLine();

            _textStorage.OutputClose(finalClose, bSuccessful);

            if (finalClose && bSuccessful)
                SetPreviewOutput(_textStorage);

            if (finalClose)
                _textStorage = null;
        }
    }
}
