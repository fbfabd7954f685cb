/*
 * Describes a source as a captured exception instead of readable data. It passes no instance
 * settings, an empty location and an empty name, and CreateSource returns null, so callers need a
 * null check before using the result.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class ErrorSourceDescriptor : BaseSourceDescriptor<ISourceContainerDescriptor, ISourceInstanceDescriptor> {
        public ErrorSourceDescriptor(ISourceContainerDescriptor container, Exception error)
            : base(container, null, string.Empty, string.Empty) { _error = error; }
        public Exception Error { get { return _error; } }
        public override ISource CreateSource(ILogTarget logTarget) {
            return null;
        }
        private readonly Exception _error;
    }
}
