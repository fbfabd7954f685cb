/*
 * Declares a logger instance profile with a settable, nullable container ID.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface
{
    public interface IBaseLoggerInstanceDescriptor
    {
        Guid? ContainerID { get; set; }
    }
}
