using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.Text.Serialisation.Attributes.Descriptor;
using WelmeLio.Core.Text.Serialisation.Descriptor;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    /// <summary>
    /// Profile for a table buffer source; it carries no settings of its own.
    /// </summary>
    public class BufferSourceInstance : BaseSourceInstanceDescriptor {
        public BufferSourceInstance() { }
    }
}
