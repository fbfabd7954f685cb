/*
 * Describes CSV data supplied as a string instead of a file. The constructor keeps the text as
 * given. CreateSource builds a SourceCSVBuffer around this descriptor, and CreateReader returns a
 * new ReaderText_Buffer over that same text on every call.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class CSVSourceBufferDescriptor : BaseSourceDescriptorText<BaseSourceContainerDescriptor, CSVSourceBufferInstance> {
        /// <summary>
        /// The base receives an empty location and the fixed name "Buffer"; the text itself is kept
        /// only in this class.
        /// </summary>
        public CSVSourceBufferDescriptor(BaseSourceContainerDescriptor container, CSVSourceBufferInstance instance, string sourceText)
            : base(container, instance, string.Empty, "Buffer") {
            _sourceText = sourceText;
        }
        public string SourceText { get { return _sourceText; } }
        public override ISource CreateSource(ILogTarget logTarget) {
            return new SourceCSVBuffer(this, logTarget);
        }
        public override ITextReader CreateReader() {
            return new ReaderText_Buffer(_sourceText);
        }
        private readonly string _sourceText;
    }
}
