/*
 * Container for a source held as an in-memory StageTable, set through BufferTable;
 * MakeFullLocation ignores the descriptor and always returns the label "[Buffer Table]".
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;

using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class BufferTableSourceContainer : BaseSourceContainerDescriptor {
        public BufferTableSourceContainer() { }
        public StageTable BufferTable {
            get { return _bufferTable; }
            set { _bufferTable = value; }
        }
        private StageTable _bufferTable;
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            return "[Buffer Table]";
        }
    }
}
