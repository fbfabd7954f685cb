/*
 * Immutable record pairing a source column index with a target column index and the text data type
 * of that mapping; all three are fixed at construction and exposed read-only.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.Engine.Actions.Model
{
    public class KeyMap
    {
        readonly int _sourceIndex;
        readonly int _targetIndex;
        readonly TextType _dataType;

        public KeyMap(int sourceIndex, int targetIndex, TextType dataType)
        {
            _sourceIndex = sourceIndex;
            _targetIndex = targetIndex;
            _dataType = dataType;
        }

        public int SourceIndex
        {
            get
            {
                return _sourceIndex;
            }
        }

        public int TargetIndex
        {
            get
            {
                return _targetIndex;
            }
        }

        public TextType DataType
        {
            get
            {
                return _dataType;
            }
        }
    }
}
