/*
 * Stateless container for in-memory text; MakeFullLocation always returns "[Buffer Text]" whatever
 * descriptor it gets.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;


namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class BufferTextSourceContainer : BaseSourceContainerDescriptor {
        public BufferTextSourceContainer() { }
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            return "[Buffer Text]";
        }
    }
}
