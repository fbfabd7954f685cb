namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Effects;

using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;


/// <summary>
/// Class ColumnJoinEffect.
/// Applies a "Joins" colouring i.e. to header and body of associated colIndex in a textgrid.
/// </summary>
/// <seealso cref="ICellPresentEffect" />
public class ColumnJoinEffect
		: ICellPresentEffect
{
	private readonly ColumnMappingCollection? _collectionOwner;
	private readonly GridSchemeHighlight _gridSchemeHighlight;

	/// <summary>
	/// Initializes a new instance of the <see cref="ColumnJoinEffect"/> class.
	/// </summary>
	/// <param name="collectionOwner">The collection owner.</param>
	public ColumnJoinEffect(ColumnMappingCollection collectionOwner)
	{
		_collectionOwner = collectionOwner;
		// Falls back to a default highlight scheme when no DataEditAppVisualService is registered.
		DataEditAppVisualService? service = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
		_gridSchemeHighlight = service?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
	}

	/// <summary>
	/// Applies effect to the specified grid cell presenter.
	/// </summary>
	/// <param name="cellPresenter">The grid cell presenter.</param>
	public void Apply(ICellPresenter cellPresenter)
	{
		// With a null owner the bound is -1, so every column is rejected. Grid columns are matched
		// to mappings by source position.
		if(cellPresenter.Column < 0 || cellPresenter.Column >= (_collectionOwner?.Count ?? -1))
		{
			return;
		}

		// Not mapped so no join possible
		if(_collectionOwner![cellPresenter.Column].TargetIndex == null)
		{
			return;
		}
		// TargetIndex is current mapping value.
		// If JoinColumn true the column is included in join sequence.
		// Invalid if false.
		bool joined = _collectionOwner![cellPresenter.Column].JoinColumn;
		if(cellPresenter is CellPresenterColumnHeader header)
		{
			// A mapped column's header is highlighted whether or not it is a join column.
			header.BackgroundColor = _gridSchemeHighlight.HighlightColor;
		}
		if(cellPresenter is CellPresenterCellText content)
		{
			// Body cells show whether the mapped column takes part in the join.
			content.BackgroundColor = joined
					? _gridSchemeHighlight.HighlightColorChange
					: _gridSchemeHighlight.HighlightColorMuted;
		}
	}
}
