/*
 * Adds direct creation of an ITextReader to a source descriptor.
 */
namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISourceDescriptorText : ISourceDescriptor
    {
        ITextReader CreateReader();
    }
}
