namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

using WelmeLio.Core.MVVM.ViewModel;

using System.Collections.Generic;

/// <summary>
/// Class ColumnMappingCollection.
/// Binds to the MappingItems property of a <see cref="ColumnMappingCollection"/> object.
/// </summary>
/// <seealso cref="BoundCollection{TModelView}" />
public class ColumnMappingCollection
		: BoundCollection<ColumnMapping>
{
	private bool _continuousBlock;

	/// <summary>
	/// Initializes a new instance of the <see cref="ColumnMappingCollection"/> class.
	/// </summary>
	public ColumnMappingCollection()
	{
		
	}

	/// <summary>
	/// Gets or sets a value indicating whether the <see cref="ColumnMappingCollection"/> is a continuous block.
	/// </summary>
	public bool ContinuousBlock
	{
		get => _continuousBlock;
		set
		{
			// Every item re-raises CanChange because its editability depends on this flag.
			if(SetAndNotify(ref _continuousBlock, value, nameof(ContinuousBlock)))
			{
				foreach(ColumnMapping mapping in this)
				{
					mapping._FireChanged();
				}
			}
		}
	}

	/// <summary>
	/// Adds multiple <see cref="ColumnMapping"/> copies to this collectionView.
	/// For mapping this is used to copy a source to a new <see cref="ColumnMappingCollection"/>.
	/// </summary>
	/// <param name="columnCollection">The column collection to copy.</param>
	public void AddCopy(IEnumerable<ColumnMapping> columnCollection)
	{
		foreach(ColumnMapping column in columnCollection)
		{
			// Copies are added so that the items get this collection as their owner. The originals
			// keep their own owner.
			ColumnMapping tnew = new ColumnMapping(column);
			Add(tnew);
		}
	}

	/// <summary>
	/// Determines whether this instance contain one or more target mappings.
	/// </summary>
	/// <returns><c>true</c> if this instance has one or more mappings; otherwise, <c>false</c>.</returns>
	public bool HaveMappings(bool needJoins)
	{
		// An empty collection never counts as having mappings.
		if(Count == 0)
		{
			return false;
		}
		int nonJoinMapped = 0;
		int joinsMapped = 0;
		int joinsUnusedSource = 0;
		foreach(ColumnMapping mapping in this)
		{
			if(!mapping.JoinColumn)
			{
				if(mapping.TargetIndex.HasValue)
				{
					++nonJoinMapped;
				}
				continue;
			}
			// A join column whose target is null or negative counts as unused. Any such column
			// makes the whole result false.
			if((mapping.TargetIndex ?? -1) < 0)
			{
				++joinsUnusedSource;
			}
			else
			{
				++joinsMapped;
			}
		}
		// At least one non-join column must be mapped. When needJoins is true, at least one mapped
		// join column is also required.
		return nonJoinMapped > 0 && (!needJoins || joinsMapped > 0) && joinsUnusedSource == 0;
	}

	internal void _MappingChanged(ColumnMapping tModelView, string propertyName)
	{
		if(_continuousBlock)
		{
			// This runs before the change notification, so listeners see the re-indexed block.
			_UpdateBlockIndexes();
		}
		OnModelPropertyChanged(tModelView, propertyName);
	}

	/// <summary>
	/// Updates the block indexes.
	/// All mapping items after the first map to a continuous sequence of target indexes.
	/// A series of contiguous target columns.
	/// If an item is not mapped it configured to map to unused value,
	/// and the other items maintain their order of source columns.
	/// </summary>
	private void _UpdateBlockIndexes()
	{
		// A block of zero or one item has nothing to follow.
		if(Count < 2)
		{
			return;
		}
		// Once mapped per CanChange, the TargetIndex cannot be made null. 
		int i = 1;
		int? value = this[0].TargetIndex;
		int index = value ?? -1;
		while(i < Count)
		{
			// If the first item is unmapped or negative, every other item copies that same value.
			if((value ?? -1) < 0)
			{
				this[i].TargetIndex = value;
			}
			else
			{
				// Otherwise the items take consecutive targets. For example, a first item of 3
				// gives 4, 5, 6 in source order.
				this[i].TargetIndex = ++index;
			}
			++i;
		}
	}

	/// <summary>
	/// Called when an item is about to be added to this collectionView.
	/// </summary>
	/// <param name="tModelView">The view item.</param>
	protected override void OnItemAdded(ColumnMapping tModelView)
	{
		// Setting the owner lets the item report changes and read ContinuousBlock for CanChange.
		tModelView._Owner = this;
		base.OnItemAdded(tModelView);
	}

	/// <summary>
	/// Called when the list of items is about to clear.
	/// </summary>
	protected override void OnListClearing()
	{
		foreach(ColumnMapping mapping in this)
		{
			// Owners are cleared before the list empties, so detached items stop calling back and
			// report CanChange as true.
			mapping._Owner = null;
		}
		base.OnListClearing();
	}

	/// <summary>
	/// Called when an item is about to be removed from this collectionView.
	/// </summary>
	/// <param name="tModelView">The view item.</param>
	protected override void OnItemRemoving(ColumnMapping tModelView)
	{
		tModelView._Owner = null;
		base.OnItemRemoving(tModelView);
	}
}
