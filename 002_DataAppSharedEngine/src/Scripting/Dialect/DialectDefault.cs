/*
 * Uses DialectBase's formatting unchanged, with no overrides.
 */
namespace DataApp.Shared.Engine.Scripting.Dialect
{
    public class DialectDefault : DialectBase
    {
    }
}
