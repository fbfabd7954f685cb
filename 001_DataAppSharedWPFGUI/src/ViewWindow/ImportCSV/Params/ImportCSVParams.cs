namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

using WelmeLio.ApplicationCore.WPF.Helper;

using System.IO;

using System.Linq;

/// <summary>
/// The import CSV parameters.
/// </summary>
public class ImportCSVParams
{
	private IColumnCollection? _targetColumns;
	private bool _joinSource;
	private bool? _matchCase;
	private bool? _ignoreSymbols;
	private bool? _overWrite;
	private WindowImportCSVModel.ImportSource? _importSource = WindowImportCSVModel.ImportSource.Clipboard;
	private string _strfilePath = string.Empty;
	private IConfiguration? _configuration;
	private readonly ColumnMappingCollection _listMappings = [];

	/// <summary>
	/// Gets or sets the destination columns.
	/// </summary>
	public IColumnCollection TargetColumns
	{
		get => _targetColumns;
		set => _targetColumns = value;
	}

	/// <summary>
	/// Gets or sets a value indicating whether the source columns will be joined to the destination columns.
	/// </summary>
	public bool JoinSource
	{
		get => _joinSource;
		set => _joinSource = value;
	}

	/// <summary>
	/// Gets or sets a value indicating whether the string comparison will Match Case.
	/// </summary>
	public bool? MatchCase
	{
		get => _matchCase;
		set => _matchCase = value;
	}

	/// <summary>
	/// Gets or sets a value indicating whether to ignore symbols and punctuation.
	/// </summary>
	public bool? IgnoreSymbols
	{
		get => _ignoreSymbols;
		set => _ignoreSymbols = value;
	}

	/// <summary>
	/// Gets or sets a value indicating whether to OverWrite.
	/// Only relevant if <see cref="JoinSource"/> is <see langword="true"/>
	/// </summary>
	public bool? OverWrite
	{
		get => _overWrite;
		set => _overWrite = value;
	}

	/// <summary>
	/// Gets or sets a value indicating the source of to import.
	/// </summary>
	public WindowImportCSVModel.ImportSource? ImportSource
	{
		get => _importSource;
		set => _importSource = value;
	}

	/// <summary>
	/// Gets or sets the path to the source file.
	/// </summary>
	public string FilePath
	{
		get => _strfilePath;
		set => _strfilePath = value;
	}

	/// <summary>
	/// Gets or sets the import options (configuration) of selected column formats.
	/// </summary>
	public IConfiguration? Configuration
	{
		get => _configuration;
		set => _configuration = value;
	}

	/// <summary>
	/// Gets a column mapping for each column of source data.
	/// </summary>
	/// <value>
	/// The mappings.
	/// </value>
	public ColumnMappingCollection Mappings => _listMappings;

	/// <summary>
	/// Makes the SourceToDestMappings array.
	/// Used ti restore mappings selection from stored settings.
	/// </summary>
	public int?[] MakeSourceToDestMappings()
	{
		// Entry i holds the target index for source column i, or null when that source column is
		// not imported.
		return _listMappings.Select(static map => map.TargetIndex).ToArray();
	}

	/// <summary>
	/// Makes the DestToSourceMappings array.
	/// Reverses the order of SourceToDestMappings arrays. Selects the first mapping found to a destination column.
	/// Used by search and replace and value replace.
	/// </summary>
	public int?[] MakeDestToSourceMappings()
	{
		// One entry per target column. This throws if TargetColumns has not been set, because the
		// count is read from it.
		int?[] destMappings = new int?[_targetColumns.Count];

		for(int targetIndex = 0; targetIndex < destMappings.Length; targetIndex++)
		{
			// When two sources map to the same target, the first mapping in collection order wins.
			// Targets with no source stay null.
			destMappings[targetIndex] = _listMappings
					.FirstOrDefault(map => targetIndex == map.TargetIndex)?
					.SourceIndex;
		}

		return destMappings;
	}

	/// <summary>
	/// Makes the source keys table.
	/// Used by the adaptor to define join columns.
	/// </summary>
	public int[] MakeSourceKeys()
	{
		// Join columns that are not mapped are skipped. This keeps the result index-aligned with
		// MakeTargetKeys, which uses the same filter.
		return [.. _listMappings
					.Where(static map => map.JoinColumn && map.TargetIndex.HasValue)
					.Select(static map => map.SourceIndex)];
	}

	/// <summary>
	/// Makes the target keys table.
	/// Used by the adaptor to define join columns.
	/// </summary>
	public int[] MakeTargetKeys()
	{
		// The filter already guarantees HasValue, so the 0 fallback is never taken.
		return [.. _listMappings
					.Where(static map => map.JoinColumn && map.TargetIndex.HasValue)
					.Select(static map => map.TargetIndex?? 0)];
	}

	/// <summary>
	/// Creates the configured csv adapter.
	/// </summary>
	/// <returns>The configured adapter.</returns>
	public IAdapter? CreateAdaptor()
	{
		IAdapter? adaptor = null;
		// A null ImportSource is treated as Clipboard.
		if((ImportSource ?? WindowImportCSVModel.ImportSource.Clipboard) == WindowImportCSVModel.ImportSource.Clipboard)
		{
			string strData = ClipboardHelper.GetClipboardText();
			adaptor = AdapterMacros.CreateCSVBufferAdaptor(strData, Configuration, null);
		}
		else
		{
			// If the file does not exist, the result is null rather than an exception, so callers
			// must handle a null adapter.
			if(File.Exists(FilePath))
			{
				adaptor = AdapterMacros.CreateCSVFileAdaptor(FilePath, Configuration, null);
			}
		}
		return adaptor;
	}
}
