namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

using WelmeLio.Core.Common;

using System;

/// <summary>
/// Class ColumnMapping : maps a about to be imported column to a destination column.
/// Binds to SourceName property of a <see cref="ColumnMapping"/> object.
/// <para>
/// The mapping includes what CSV column, asscoiated with the source index, to use if any
/// and a flag that indicates if the destinated columns are to be compared as a join.
/// </para>
/// </summary>
/// <seealso cref="NotificationObject" />
/// <seealso cref="IComparable{ColumnMapping}" />
public class ColumnMapping
		: NotificationObject
		, IComparable<ColumnMapping>
{
	private ColumnMappingCollection? _collectionOwner;
	private readonly string _strSourceName;
	private readonly int _sourceIndex;
	private bool _joinColumn;
	private int? _targetIndex;

	/// <summary>
	/// Initializes a new instance of the <see cref="ColumnMapping"/> class.
	/// </summary>
	/// <param name="strSourceName">Name of the source CSV column.</param>
	/// <param name="sourceIndex">Index of the source CSV column.</param>
	public ColumnMapping(string strSourceName, int sourceIndex)
	{
		_strSourceName = strSourceName;
		_sourceIndex = sourceIndex;
		_joinColumn = false;
		_targetIndex = null;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ColumnMapping"/> class by copy.
	/// </summary>
	/// <param name="columnMapping">The column mapping.</param>
	public ColumnMapping(ColumnMapping columnMapping)
	{
		_strSourceName = columnMapping._strSourceName;
		_sourceIndex = columnMapping._sourceIndex;
		_joinColumn = columnMapping._joinColumn;
		_targetIndex = columnMapping._targetIndex;
	}

	/// <summary>
	/// Gets the name of the source column.
	/// </summary>
	public string SourceName => _strSourceName;

	/// <summary>
	/// Gets the index of the source column.
	/// </summary>
	public int SourceIndex => _sourceIndex;

	/// <summary>
	/// Gets or sets a value indicating whether the mapped column is to be considered as part of the join columns.
	/// </summary>
	public bool JoinColumn
	{
		get => _joinColumn;
		set
		{
			// The owner is notified only when the value actually changes, so setting the same
			// value does not trigger a block re-index.
			if(SetAndNotify(ref _joinColumn, value, nameof(JoinColumn)))
			{
				_collectionOwner?._MappingChanged(this, nameof(JoinColumn));
			}
		}
	}

	/// <summary>
	/// Gets or sets the index of the target column.
	/// </summary>
	public int? TargetIndex
	{
		get => _targetIndex;
		set
		{
			if(SetAndNotify(ref _targetIndex, value, nameof(TargetIndex)))
			{
				// In continuous-block mode this triggers _UpdateBlockIndexes, which sets
				// TargetIndex on the other items. Those items call back here in turn.
				_collectionOwner?._MappingChanged(this, nameof(TargetIndex));
			}
		}
	}

	/// <summary>
	/// Gets the a value indicating whether the mapping can be changed.
	/// </summary>
	public bool CanChange
	{
		get
		{
			if(_collectionOwner == null)
			{
				return true;
			}
			// In continuous-block mode only the first source column is editable. The other columns
			// follow it.
			return _sourceIndex == 0 || !_collectionOwner.ContinuousBlock;
		}
	}

	internal ColumnMappingCollection? _Owner
	{
		get => _collectionOwner;
		set => _collectionOwner = value;
	}

	/// <summary>
	/// CanChange has no setter, so the owning collection calls this when ContinuousBlock flips.
	/// </summary>
	internal void _FireChanged()
	{
		RaisePropertyChanged(nameof(CanChange));
	}

	/// <summary>
	/// Compares to order source columns.
	/// </summary>
	/// <param name="other">The other.</param>
	/// <returns>int.</returns>
	public int CompareTo(ColumnMapping other)
	{
		// The order is by source name under the current culture, not by SourceIndex.
		return string.Compare(_strSourceName, other._strSourceName, StringComparison.CurrentCulture);
	}

	/// <summary>
	/// Returns a string that represents the current object.
	/// </summary>
	/// <returns>
	/// A string that represents the current object.
	/// </returns>
	public override string ToString()
	{
		return _strSourceName;
	}
}
