/*
 * Adds text reading to a source descriptor. CreateReader asks the container for a text reader,
 * passing this descriptor and a fresh NameValueBagObject, but only when the container implements
 * ISourceContainerDescriptorStream.
 */
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Common
{
    public abstract class BaseSourceDescriptorText<TContainer, TInstance> : BaseSourceDescriptor<TContainer, TInstance>, ISourceDescriptorText
        where TContainer : class, ISourceContainerDescriptor
        where TInstance : class, ISourceInstanceDescriptor
    {
        protected BaseSourceDescriptorText(TContainer containerShared, TInstance instanceShared, string strLocation, string strName)
            : base(containerShared, instanceShared, strLocation, strName)
        {
        }

        /// <inheritdoc />
        public virtual ITextReader CreateReader()
        {
            // Any other container gives null, so callers must handle a missing reader; the method
            // is virtual for subclasses to override.
            if (Container is ISourceContainerDescriptorStream objContainerStream)
            {
                return objContainerStream.CreateReaderText(this, new NameValueBagObject());
            }

            return null;
        }
    }
}
