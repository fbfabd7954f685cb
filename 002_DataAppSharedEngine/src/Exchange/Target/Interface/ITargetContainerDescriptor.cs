/*
 * Declares a target container with a settable, nullable container ID.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetContainerDescriptor
    {
        Guid? ContainerID { get; set; }
    }
}
