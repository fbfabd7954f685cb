/*
 * Abstract base for every source container: it stores an optional container ID and makes each
 * subclass build a full location string from a source descriptor.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Interface;

using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.Source.Common {
    public abstract class BaseSourceContainerDescriptor : ISourceContainerDescriptor {
        public BaseSourceContainerDescriptor() { }
        public Guid? ContainerID {
            get { return _containerID; }
            set { _containerID = value; }
        }
        public abstract string MakeFullLocation(ISourceDescriptor sourceDescriptor);
        private Guid? _containerID;
    }
}
