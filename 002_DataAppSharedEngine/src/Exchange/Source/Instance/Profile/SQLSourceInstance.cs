/*
 * Instance settings for a SQL table source; it adds nothing to the base class.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class SQLSourceInstance : BaseSourceInstanceDescriptor {
        public SQLSourceInstance() { }
    }
}
