/*
 * Declares a source container with a nullable ID and a call that builds a full location string for
 * a source descriptor.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISourceContainerDescriptor
    {
        Guid? ContainerID { get; set; }

        String MakeFullLocation(
            ISourceDescriptor sourceDescriptor);
    }
}
