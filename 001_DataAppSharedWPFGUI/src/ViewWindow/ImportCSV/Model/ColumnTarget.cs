namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

/// <summary>
/// Class ColumnTarget.
/// Binds to PrimaryColumns property of a <see cref="WindowImportCSVModel"/> object.
/// </summary>
public class ColumnTarget
{
	private readonly string _name;
	private readonly int? _index;
	/// <summary>
	/// Initializes a new instance of the <see cref="ColumnTarget"/> class.
	/// </summary>
	/// <param name="strName">Name of the string.</param>
	/// <param name="index">The index.</param>
	public ColumnTarget(string strName, int? index)
	{
		// A null index marks a target choice that refers to no column.
		_name = strName;
		_index = index;
	}

	/// <summary>
	/// Gets the name of the target column.
	/// </summary>
	/// <value>
	/// The name.
	/// </value>
	public string Name => _name;

	/// <summary>
	/// Gets the index of the target column.
	/// </summary>
	/// <value>
	/// The index.
	/// </value>
	public int? Index => _index;
}
