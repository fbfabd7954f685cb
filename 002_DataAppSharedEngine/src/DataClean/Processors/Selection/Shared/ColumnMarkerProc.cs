/*
 * Decides whether a data column's name fits one column-marker rule. The constructor copies the
 * marker's settings and strips accents from the name when asked. For Index mode it parses the name
 * as a 1-based position, and Initialize turns the name into a wildcard pattern or a compiled
 * regex. IsMatch then compares each column's name or ordinal against that prepared value and
 * applies the marker's inversion.
 */
using System;
using System.Text.RegularExpressions;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Shared
{
  public class ColumnMarkerProc
  {
    #region - - Construct - - - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// matchEmpty decides what a blank marker name means: when it is true, IsMatch accepts every
    /// non-null column.
    /// </summary>
    internal ColumnMarkerProc(ColumnMarker ruleCopy, bool matchEmpty)
    {
      _columnName = ruleCopy.ColumnName;
      _columnType = ruleCopy.ColumnType;
      _bInvert = ruleCopy.Invert;
      _bMatchCase = ruleCopy.MatchCase;
      _bIgnoreAccents = ruleCopy.IgnoreAccents;

      // Parsing uses the raw name, before accent removal and pattern preparation; if parsing
      // fails, TryParse stores 0.
      if (_columnType == ColumnMarker.NameCompareType.Index)
        int.TryParse(_columnName, out _columnIndex);

      if (_bIgnoreAccents)
        _columnName = DiacriticsHelper.RemoveDiacritics(_columnName);

      // Must run after _columnType is set, because Initialize chooses its preparation from that
      // value and may build _reExpand as a side effect.
      _columnName = Initialize(_columnName);

      _matchEmpty = matchEmpty;
    }

    #endregion - - Construct - - - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Read-Only Properties - - - - - - - - - - - - - - - - - - - - - - 

    private readonly string _columnName;
    private readonly ColumnMarker.NameCompareType _columnType;
    private readonly bool _bInvert;
    private readonly bool _bMatchCase;
    private readonly bool _bIgnoreAccents;
    private readonly bool _matchEmpty;

    /// <summary>
    /// Built only for regular-expression markers; it stays null if the pattern did not compile.
    /// </summary>
    private Regex _reExpand;

    #endregion - - Read-Only Properties - - - - - - - - - - - - - - - - - - - - 

    #region - - Core Methods - - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// Holds the parsed position for Index mode; the constructor's TryParse overwrites the default
    /// -1 whenever the type is Index.
    /// </summary>
    private readonly int _columnIndex = -1;

    public bool IsMatch(IDataColumn column)
    {
      // Null returns false before inversion, so an inverted marker still rejects null.
      if (column == null)
        return false;

      bool bMatch = false;

      string columnName = column.Name;
      // The column name is stripped the same way as the marker name, so both sides are compared
      // without accents.
      if (_bIgnoreAccents)
        columnName = DiacriticsHelper.RemoveDiacritics(columnName);

      // Blank marker names end up here, including whitespace-only names that Initialize turned
      // into an empty string.
      if (string.IsNullOrEmpty(_columnName))
      {
        // This returns before inversion, so matchEmpty accepts every column even when the marker
        // is inverted.
        if (_matchEmpty)
          return true;

        switch (_columnType)
        {
        case ColumnMarker.NameCompareType.Index:
        case ColumnMarker.NameCompareType.Start_With:
        case ColumnMarker.NameCompareType.End_With:
        case ColumnMarker.NameCompareType.Contain:
        case ColumnMarker.NameCompareType.Match_WildCard:
        case ColumnMarker.NameCompareType.Match_Regular_Expression:
          break;
        // Without matchEmpty only Equal can match, and only a column with no name; every other
        // type stays false.
        case ColumnMarker.NameCompareType.Equal:
          bMatch = string.IsNullOrEmpty(columnName);
          break;
        }
      }
      else
      {
        switch (_columnType)
        {
        case ColumnMarker.NameCompareType.Index:
          // Marker positions are 1-based: a marker of "3" matches Ordinal 2, and a failed parse
          // (0) compares against -1.
          bMatch = (column.Ordinal == (_columnIndex - 1));
          break;

        case ColumnMarker.NameCompareType.Start_With:
          bMatch = columnName.StartsWith(_columnName, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
          break;

        case ColumnMarker.NameCompareType.End_With:
          bMatch = columnName.EndsWith(_columnName, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
          break;

        case ColumnMarker.NameCompareType.Equal:
          bMatch = columnName.Equals(_columnName, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
          break;

        // Contain shares the wildcard test with Match_WildCard because Initialize has already
        // wrapped the text in asterisks. The second argument is the negated MatchCase flag.
        case ColumnMarker.NameCompareType.Contain:
        case ColumnMarker.NameCompareType.Match_WildCard:
          bMatch = columnName.IsWildcardMatch(_columnName, !_bMatchCase);
          break;

        case ColumnMarker.NameCompareType.Match_Regular_Expression:
          // An invalid pattern leaves _reExpand null, so bMatch stays false here and only
          // inversion can make it true.
          if (_reExpand != null)
            bMatch = _reExpand.IsMatch(columnName);
          break;
        }
      }

      return _bInvert ? !bMatch : bMatch;
    }

    #endregion - - Core Methods - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Helper Methods - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// Returns empty for null or whitespace-only input. For Contain, each run of whitespace becomes
    /// '*' and the result is wrapped in '*', so "first  name" becomes "first*name" and then
    /// "*first*name*". For regular expressions the text is compiled into _reExpand,
    /// case-insensitive unless MatchCase is set, and any exception from building it is swallowed.
    /// Other types return the text unchanged.
    /// </summary>
    private string Initialize(string valueCompare)
    {
      if (string.IsNullOrWhiteSpace(valueCompare))
        return string.Empty;

      switch (_columnType)
      {
      case ColumnMarker.NameCompareType.Contain:
        valueCompare = Regex.Replace(valueCompare, @"\s+", "*").Trim('*');

        valueCompare = "*" + valueCompare + "*";
        break;

      case ColumnMarker.NameCompareType.Match_Regular_Expression:
        try
        {
          RegexOptions reOpts = RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline;

          if (!_bMatchCase)
            reOpts |= RegexOptions.IgnoreCase;

          _reExpand = new Regex(valueCompare, reOpts);
        }
        catch { }
        break;
      }

      return valueCompare;
    }

    #endregion - - Helper Methods - - - - - - - - - - - - - - - - - - - - - - - 
  }
}
