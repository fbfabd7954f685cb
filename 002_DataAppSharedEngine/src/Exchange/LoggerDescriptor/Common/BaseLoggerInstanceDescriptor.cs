/*
 * Base for per-instance logger settings; it holds only a nullable container ID, stored in a field
 * named _profileID and null until it is set.
 */
using System;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Common
{
    public abstract class BaseLoggerInstanceDescriptor : IBaseLoggerInstanceDescriptor
    {
        private Guid? _profileID;

        /// <inheritdoc />
        public Guid? ContainerID
        {
            get { return _profileID; }
            set { _profileID = value; }
        }
    }
}
