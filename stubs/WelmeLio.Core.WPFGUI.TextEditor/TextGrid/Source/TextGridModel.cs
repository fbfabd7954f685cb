// Stand-in for the vendor framework WelmeLio.Core.WPFGUI.TextEditor (not available): the model a
// text grid shows (sizes, cell presenters, effects, editing hooks), its presenters and views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter
{
    /// <summary>Why a cell is being presented: to draw it, or only to measure it.</summary>
    [Flags]
    public enum CellStatus
    {
        None = 0,
        Measurement = 1,
        Selected = 2,
        Current = 4
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant
{
    /// <summary>
    /// What the user did on the grid, with the modifier keys held. A click on a header toggles its
    /// selection (the same value as Click); the first modifier key is Control.
    /// </summary>
    [Flags]
    public enum CommandAction
    {
        None = 0,
        Click = 1,
        Control = 2,
        ToggleSelection = Click,
        KeyModOne = Control
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper
{
    public static class CellStateHelper
    {
        public static bool IsMeasurement(this CellStatus status) => (status & CellStatus.Measurement) != 0;
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface
{
    /// <summary>A cell (or header) being presented, by its grid position.</summary>
    public interface ICellPresenter
    {
        int Row { get; }

        int Column { get; }

        Color BackgroundColor { get; set; }
    }

    /// <summary>Changes how cells look after the model has presented them.</summary>
    public interface ICellPresentEffect
    {
        void Apply(ICellPresenter cellPresenter);
    }

    /// <summary>The grid as its model sees it while a cell is edited.</summary>
    public interface ITextGridView
    {
        string EditingCellValue { get; }
    }

    public interface IFastGridModel
    {
        double GetColumnWidth(int column);

        bool SetColumnWidth(int column, int width);

        /// <summary>Sets the widths of columns by column ID; false when no column took one.</summary>
        bool SetColumnsWidth(Dictionary<uint, double> widths);
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter
{
    public abstract class CellPresenterBase : ICellPresenter
    {
        protected CellPresenterBase(int row, int column, CellStatus status)
        {
            Row = row;
            Column = column;
            CellStatus = status;
        }

        public int Row { get; }

        public int Column { get; }

        public CellStatus CellStatus { get; }

        public Color BackgroundColor { get; set; } = Colors.Transparent;

        public Color FontColor { get; set; } = Colors.Black;
    }

    public class CellPresenterGridHeader : CellPresenterBase
    {
        public CellPresenterGridHeader(CellStatus status = CellStatus.None) : base(-1, -1, status) { }

        public string Text { get; set; }
    }

    public class CellPresenterColumnHeader : CellPresenterBase
    {
        public CellPresenterColumnHeader(int column, CellStatus status = CellStatus.None) : base(-1, column, status) { }

        public uint ColumnID { get; set; }

        public string ColumnName { get; set; }

        public bool LeftAlign { get; set; } = true;

        public string SortImage { get; set; }
    }

    public class CellPresenterRowHeader : CellPresenterBase
    {
        public CellPresenterRowHeader(int row, CellStatus status = CellStatus.None) : base(row, -1, status) { }

        public ulong RowID { get; set; }

        /// <summary>The row number shown in the header (one-based).</summary>
        public string Text { get; set; }
    }

    public class CellPresenterCellText : CellPresenterBase
    {
        public CellPresenterCellText(int row, int column, CellStatus status = CellStatus.None) : base(row, column, status) { }

        public uint ColumnID { get; set; }

        public ulong RowID { get; set; }

        public string CellText { get; set; }

        public bool LeftAlign { get; set; } = true;
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised
{
    /// <summary>Effects applied in order to each presented cell.</summary>
    public class CellPresentEffectList
    {
        private readonly List<ICellPresentEffect> _effects = new List<ICellPresentEffect>();

        public int Count => _effects.Count;

        public void Add(ICellPresentEffect effect)
        {
            if (effect != null && !_effects.Contains(effect))
                _effects.Add(effect);
        }

        /// <summary>Removes every effect of the type.</summary>
        public void Remove<TEffect>() where TEffect : ICellPresentEffect => _effects.RemoveAll(effect => effect is TEffect);

        public void Apply(ICellPresenter presenter)
        {
            foreach (var effect in _effects.ToList())
                effect.Apply(presenter);
        }
    }

    /// <summary>
    /// A grid model over rows and columns counted by the subclass, which fills in the presenters.
    /// The grid is told of changes through <see cref="Changed"/> (held back between HoldNotify and
    /// ReleaseNotify).
    /// </summary>
    public class TextGridModelSimple : IFastGridModel
    {
        private const double DefaultFontSize = 12.0;
        private readonly Dictionary<int, double> _columnWidths = new Dictionary<int, double>();
        private double _fontSize = DefaultFontSize;
        private int _hold;
        private bool _pending;

        public event EventHandler Changed;

        public CellPresentEffectList ColumnHeaderEffects { get; } = new CellPresentEffectList();

        public CellPresentEffectList CellEffects { get; } = new CellPresentEffectList();

        public virtual int ColumnCount => 0;

        public virtual int RowCount => 0;

        public virtual void PresentGridHeader(CellPresenterGridHeader presenter) { }

        public virtual void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            presenter.ColumnName = (presenter.Column + 1).ToString();
        }

        public virtual void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            presenter.Text = (presenter.Row + 1).ToString();
        }

        public virtual void PresentCell(CellPresenterCellText presenter) { }

        /// <summary>The text the editor starts with; empty by default.</summary>
        public virtual string BeginCellEdit(ITextGridView view, int row, int column) => string.Empty;

        public virtual void CancelCellEdit(ITextGridView view, int row, int column) { }

        public virtual void CommitCellEdit(ITextGridView view, int row, int column, string value) { }

        public virtual void EditingValueChanged(ITextGridView view) { }

        /// <summary>A click or key on <paramref name="address"/>; set <paramref name="handled"/> to keep the grid from acting on it.</summary>
        public virtual void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled) { }

        /// <summary>Asks the grid to show <paramref name="cell"/>; the stand-in grid draws no cells and so has nothing to scroll.</summary>
        public void ScrollModelIntoView(Cell cell) { }

        /// <summary>Presents a column header through the model and then its effects.</summary>
        public CellPresenterColumnHeader GetColumnHeader(int column)
        {
            var presenter = new CellPresenterColumnHeader(column);
            PresentColumnHeader(presenter);
            ColumnHeaderEffects.Apply(presenter);
            return presenter;
        }

        /// <summary>Presents a cell through the model and then its effects.</summary>
        public CellPresenterCellText GetCell(int row, int column)
        {
            var presenter = new CellPresenterCellText(row, column);
            PresentCell(presenter);
            CellEffects.Apply(presenter);
            return presenter;
        }

        /// <summary>Sizes columns to their text (all columns, or only those not sized yet).</summary>
        public void AutoSizeColumns(bool allColumns)
        {
            double charWidth = _fontSize * 0.6;
            for (int column = 0; column < ColumnCount; column++)
            {
                if (!allColumns && _columnWidths.ContainsKey(column))
                    continue;
                int longest = (GetColumnHeader(column).ColumnName ?? string.Empty).Length;
                for (int row = 0; row < RowCount; row++)
                    longest = Math.Max(longest, (GetCell(row, column).CellText ?? string.Empty).Length);
                _columnWidths[column] = Math.Ceiling(longest * charWidth) + 8;
            }
            NotifyRefresh();
        }

        public double GetColumnWidth(int column)
            => _columnWidths.TryGetValue(column, out double width) ? width : _fontSize * 8;

        public bool SetColumnWidth(int column, int width)
        {
            if (column < 0 || column >= ColumnCount || width <= 0)
                return false;
            _columnWidths[column] = width;
            NotifyRefresh();
            return true;
        }

        public bool SetColumnsWidth(Dictionary<uint, double> widths)
        {
            bool changed = false;
            for (int column = 0; column < ColumnCount; column++)
            {
                if (widths.TryGetValue(GetColumnHeader(column).ColumnID, out double width) && width > 0)
                {
                    _columnWidths[column] = width;
                    changed = true;
                }
            }
            if (changed)
                NotifyRefresh();
            return changed;
        }

        public double GetFontSize() => _fontSize;

        public void SetFontSize(double fontSize)
        {
            if (fontSize > 0 && fontSize != _fontSize)
            {
                _fontSize = fontSize;
                InvalidateAll();
            }
        }

        public void HoldNotify() => _hold++;

        /// <summary>Ends a HoldNotify; true when it let through a change held back, false when there was none to give (or no hold).</summary>
        public bool ReleaseNotify()
        {
            if (_hold > 0 && --_hold == 0 && _pending)
            {
                RaiseChanged();
                return true;
            }
            return false;
        }

        public void NotifyRefresh() => RaiseChanged();

        public void NotifyAddedRows() => RaiseChanged();

        public void InvalidateAll() => RaiseChanged();

        private void RaiseChanged()
        {
            if (_hold > 0)
            {
                _pending = true;
                return;
            }
            _pending = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
