/*
 * Abstract base for target containers. It stores an optional container ID and leaves each subclass
 * to build the full location string for a target.
 */
using System;

using DataApp.Shared.Engine.Exchange.Target.Interface;


namespace DataApp.Shared.Engine.Exchange.Target.Common
{
    public abstract class BaseTargetContainerDescriptor : ITargetContainerDescriptor
    {
        private Nullable<Guid> _containerID;

        public Nullable<Guid> ContainerID { get { return this._containerID; } set { this._containerID = value; } }

        public abstract string MakeFullLocation(ITargetDescriptor sourceDescriptor);
    }
}
