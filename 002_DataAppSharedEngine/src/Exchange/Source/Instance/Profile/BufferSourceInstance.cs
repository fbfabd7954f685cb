/*
 * Instance settings for a table-buffer source; it adds nothing to the base class.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class BufferSourceInstance : BaseSourceInstanceDescriptor {
        public BufferSourceInstance() { }
    }
}
