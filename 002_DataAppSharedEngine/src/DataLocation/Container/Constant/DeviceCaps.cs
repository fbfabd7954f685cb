/*
 * Device capabilities, each a distinct single bit, so several can be combined by bitwise OR and
 * tested individually.
 */
namespace DataApp.Shared.Engine.DataLocation.Container.Constant
{
    public enum DeviceCaps
    {
        Add = 0x1,
        CreateDir = 0x2,
        Rename = 0x4,
        Update = 0x8,
        Delete = 0x10,
        Move = 0x20,
        Copy = 0x40,
        Read = 0x80,
        Write = 0x100,
        Folderise = 0x200,
        Hierarchies = 0x400,
        Indexing = 0x800
    }
}
