/*
 * A flags enum where Column is 2 and Cell is 4, so All is 6.
 */
using System;

namespace DataApp.Shared.Engine.Scripting.Token.Constant
{
    [Flags]
    public enum TokenAreaClean
    {
        Column = 0b0000_0010,
        Cell = 0b0000_0100,

        All = Column | Cell
    }
}
