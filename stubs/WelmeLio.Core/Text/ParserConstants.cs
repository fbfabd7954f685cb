// Stand-in for the vendor framework WelmeLio.Core (not available): limits of the text parsers.
namespace WelmeLio.Core.Text.Constant
{
    public static class ParserConstants
    {
        /// <summary>Smallest cell size a parser accepts.</summary>
        public const int MinCellSize = 1024;

        /// <summary>Largest cell size a parser accepts.</summary>
        public const int MaxCellSize = 64 * 1024 * 1024;

        /// <summary>Keeps a cell size between <see cref="MinCellSize"/> and <see cref="MaxCellSize"/>.</summary>
        public static int CleanMaxCellSize(int cellSize)
            => cellSize < MinCellSize ? MinCellSize : cellSize > MaxCellSize ? MaxCellSize : cellSize;

        /// <summary>A configured cell size as the characters a parser keeps (0 or less: no limit).</summary>
        public static int ToMaxCellSizeChars(int cellSize) => cellSize <= 0 ? 0 : CleanMaxCellSize(cellSize);
    }
}
