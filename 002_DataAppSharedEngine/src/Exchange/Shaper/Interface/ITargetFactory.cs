/*
 * Contract that resolves an ITarget from a destination schema and a group name, and finalises
 * against that schema with a flag saying whether it succeeded.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Shaper.Interface
{
    public interface ITargetFactory
    {
        ITargetDescriptor Descriptor { get; }
        ITarget ResolveTarget(DataColumnCollection<DataColumn> destSchema, string groupName);
        void Finalise(DataColumnCollection<DataColumn> destSchema, bool sucessful);
    }
}
