/*
 * Tests a row's cell values against one row-filter rule. The constructor copies the filter's
 * settings, strips accents from the compare value when asked, and lets Initialize turn it into a
 * wildcard pattern or a compiled regex. IsMatch reads each destination column that the context
 * maps to the filter's column selector, compares that column's cell, and reports whether any
 * column matched. GetColumns lists the same columns.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataCleanContext.Helper;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Shared
{
  public class RowFilterProc
  {
    #region - - Contruction - - - - - - - - - - - - - - - - - - - - - - - - - - 

    internal RowFilterProc(RowFilter ruleCopy)
    {
      _selectorID = ruleCopy.ColumnSelectorID;
      _compareType = ruleCopy.CompareType;
      _bInvert = ruleCopy.Invert;
      _bMatchCase = ruleCopy.MatchCase;
      _bIgnoreAccents = ruleCopy.IgnoreAccents;
      _valueCompare = ruleCopy.Value;

      if (_bIgnoreAccents)
        _valueCompare = DiacriticsHelper.RemoveDiacritics(_valueCompare);

      // Runs after _compareType is set, because Initialize picks its preparation from that value
      // and may assign _reExpand.
      _valueCompare = Initialize(_valueCompare);
    }

    #endregion - - Contruction - - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Read-Only Properties - - - - - - - - - - - - - - - - - - - - - - 

    private readonly Guid _selectorID;
    private readonly RowFilter.ValueCompareType _compareType;
    private readonly bool _bInvert;
    private readonly bool _bMatchCase;
    private readonly bool _bIgnoreAccents;
    private readonly string _valueCompare;

    /// <summary>
    /// Set only for regular-expression filters whose pattern compiled; otherwise it stays null.
    /// </summary>
    private Regex _reExpand;

    #endregion - - Read-Only Properties - - - - - - - - - - - - - - - - - - - - 

    #region - - Core Methods - - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// A row matches when at least one selected column passes, counted after that column's own
    /// inversion. With Invert on, one column that fails the comparison is enough. If no columns are
    /// selected, the result is false.
    /// </summary>
    public bool IsMatch(IProcessorContext processorContext, ITextRow row)
    {
      int nMatches = 0;

      foreach (var dstCol in processorContext.MatchingDestColumns(_selectorID))
      {
        string valueDest = row[dstCol];
        bool bMatch = false;

        // Cells are stripped of accents the same way as the compare value, so both sides are
        // compared alike.
        if (_bIgnoreAccents)
          valueDest = DiacriticsHelper.RemoveDiacritics(valueDest);

        // An empty cell can satisfy only Equal, and only when the compare value is blank too;
        // every other type leaves bMatch false before inversion.
        if (string.IsNullOrEmpty(valueDest))
        {
          switch (_compareType)
          {
          case RowFilter.ValueCompareType.Start_With:
          case RowFilter.ValueCompareType.End_With:
          case RowFilter.ValueCompareType.Contain:
          case RowFilter.ValueCompareType.Match_WildCard:
          case RowFilter.ValueCompareType.Match_Regular_Expression:
            break;

          case RowFilter.ValueCompareType.Equal:
            bMatch = string.IsNullOrEmpty(_valueCompare);
            break;
          }
        }
        else
        {
          switch (_compareType)
          {
          case RowFilter.ValueCompareType.Start_With:
            // String.StartsWith and EndsWith return true for an empty argument, so a blank compare
            // value matches every non-empty cell under these two types.
            bMatch = valueDest.StartsWith(_valueCompare, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
            break;

          case RowFilter.ValueCompareType.End_With:
            bMatch = valueDest.EndsWith(_valueCompare, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
            break;

          case RowFilter.ValueCompareType.Equal:
            bMatch = valueDest.Equals(_valueCompare, _bMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
            break;

          // Contain shares the wildcard test because Initialize has already wrapped the value in
          // asterisks. The second argument is the negated MatchCase flag.
          case RowFilter.ValueCompareType.Contain:
          case RowFilter.ValueCompareType.Match_WildCard:
            bMatch = valueDest.IsWildcardMatch(_valueCompare, !_bMatchCase);
            break;

          case RowFilter.ValueCompareType.Match_Regular_Expression:
            // A pattern that failed to compile leaves _reExpand null, so only inversion can make
            // this column count.
            if (_reExpand != null)
              bMatch = _reExpand.IsMatch(valueDest);
            break;
          }
        }

        // Inversion is applied to each column before counting, not to the final result.
        if (_bInvert ? !bMatch : bMatch)
          nMatches++;
      }

      return nMatches > 0;
    }

    /// <summary>
    /// Yields the destination columns for the selector; the row argument is not read.
    /// </summary>
    public IEnumerable<DataColumn> GetColumns(IProcessorContext processorContext, ITextRow row)
    {
      foreach (var dstCol in processorContext.MatchingDestColumns(_selectorID))
      {
        yield return dstCol;
      }
    }

    #endregion - - Core Methods - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Helper methods - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// Blank or whitespace-only input becomes empty. For Contain, each run of whitespace becomes
    /// '*' and the value is wrapped in '*', so "new york" becomes "*new*york*". For regular
    /// expressions the value is compiled into _reExpand, with IgnoreCase unless MatchCase is set,
    /// and any exception from building it is swallowed.
    /// </summary>
    private string Initialize(string valueCompare)
    {
      if (string.IsNullOrWhiteSpace(valueCompare))
        return string.Empty;

      switch (_compareType)
      {
      case RowFilter.ValueCompareType.Contain:
        valueCompare = Regex.Replace(valueCompare, @"\s+", "*").Trim('*');

        valueCompare = "*" + valueCompare + "*";
        break;

      case RowFilter.ValueCompareType.Match_Regular_Expression:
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

    #endregion - - Helper methods - - - - - - - - - - - - - - - - - - - - - - - 
  }
}
