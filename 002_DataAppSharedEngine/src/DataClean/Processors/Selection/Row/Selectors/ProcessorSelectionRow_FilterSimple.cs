/*
 * Selects rows by combining simple column filters with either Or or And, and builds group names
 * from the result. A matching row is named by the fixed match name, or by the values of the filter
 * columns. Those values can be whole or cut to a slice from the front or the end, and are joined
 * using the match name as a separator. A row that does not match gets the reject name. The filter
 * columns are gathered once and cached, and a single string buffer is reused between calls.
 */
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;

/// <summary>
/// Allows matching selection of rows, by filtering on simple evaluation criteria matching whole column values.
/// </summary>
public class ProcessorSelectionRow_FilterSimple : ProcessorSelectionRow_Base
{
    private readonly RowFilterProc[] _rowFilters;
    private readonly RuleSelectionRow_FilterSimple.FilterCombinationType _combinationType;
    private readonly RuleSelectionRow_FilterSimple.GroupTextPart _groupFieldPart;
    private readonly string _groupMatchName;
    private readonly string _groupRejectName;
    private readonly int _groupFieldOffset;
    private readonly int _groupFieldLength;
    /// <summary>
    /// This is filled on the first call to GetValues and kept for later rows.
    /// </summary>
    private List<DataColumn>? _listColumns;
    /// <summary>
    /// The buffer is created when first needed and emptied after each name is built.
    /// </summary>
    private StringBuilder? _groupBuffer;

    public ProcessorSelectionRow_FilterSimple(RuleSelectionRow_FilterSimple ruleCopy )
        : base( ruleCopy )
    {
        _rowFilters = ruleCopy.Filters.Select( filt => new RowFilterProc( filt ) ).ToArray();
        _combinationType = ruleCopy.CombinationType;
        _groupFieldPart = ruleCopy.GroupFieldPart;
        _groupMatchName = ruleCopy.GroupMatchName;
        _groupRejectName = ruleCopy.GroupRejectName;
        _groupFieldOffset = ruleCopy.GroupFieldOffset;
        _groupFieldLength = ruleCopy.GroupFieldLength;
    }

    /// <inheritdoc/>
    /// <remarks>
    /// For most cases this del returns back to the selector string-callback, unless no string-callback
    /// is defined.<br/>
    /// When no selector string-callback is defined the default processing result is:<br/>
    /// <c>
    /// if( matched ) {<br/>
    ///  return {rule GroupMatchName}<br/>
    ///  } else {<br/>
    ///  return {rule GroupRejectName}<br/>
    /// </c>
    /// </remarks>
    public override string MakeGroupName( IProcessorContext processorContext, ITextRow row )
    {
        if ( IsRowMatch( processorContext, row ) )
        {
            switch ( _groupFieldPart )
            {
                case RuleSelectionRow_FilterSimple.GroupTextPart.Value:
                    return _groupMatchName;

                case RuleSelectionRow_FilterSimple.GroupTextPart.Field:
                    return BuildGroupName( processorContext, row );

                case RuleSelectionRow_FilterSimple.GroupTextPart.FieldFront:
                case RuleSelectionRow_FilterSimple.GroupTextPart.FieldEnd:
                    // A slice length of zero or less gives an empty name instead of a slice. Any
                    // part value not listed in this switch falls through to the reject name.
                    if ( _groupFieldLength > 0 )
                    {
                        return BuildGroupName( processorContext, row );
                    }
                    return string.Empty;
            }
        }

        return _groupRejectName;
    }

    /// <summary>
    /// Determines whether the row matches selection.
    /// </summary>
    /// <param name="processorContext">The processor context.</param>
    /// <param name="row">The row.</param>
    /// <returns>Flag indicating a match.</returns>
    protected override bool _IsRowMatch( IProcessorContext processorContext, ITextRow row )
    {
        if ( _combinationType == RuleSelectionRow_FilterSimple.FilterCombinationType.Or )
        {
            // Any stops at the first filter that matches. With no filters at all, Or never
            // matches.
            return _rowFilters.Any( filter => filter.IsMatch( processorContext, row ) );
        }

        // All stops at the first filter that fails. With no filters at all, And always matches.
        return _rowFilters.All( filter => filter.IsMatch( processorContext, row ) );
    }

    private string BuildGroupName( IProcessorContext processorContext, ITextRow row )
    {
        if ( _groupBuffer == null ) _groupBuffer = new StringBuilder();

        foreach ( string value in GetValues( processorContext, row ) )
        {
            // The separator is added only once the buffer already holds text. A leading value that
            // comes out empty therefore adds no separator.
            if ( _groupBuffer.Length > 0 )
            {
                // The match name acts as the separator. For example, values "AB" and "CD" with
                // match name "-" produce "AB-CD".
                _groupBuffer.Append( _groupMatchName );
            }

            _groupBuffer.Append( ProcessString( value ) );
        }

        string strGroup = _groupBuffer.ToString( );

        // The buffer is cleared so the next call starts empty while still reusing its capacity.
        _groupBuffer.Length = 0;

        return strGroup;
    }

    private IEnumerable<string> GetValues( IProcessorContext processorContext, ITextRow row )
    {
        // Columns are collected in the order they first appear across the filters, with duplicates
        // skipped. The columns come from the first row that reaches this point.
        if ( _listColumns == null )
        {
            _listColumns = new List<DataColumn>( );
            foreach ( RowFilterProc filter in _rowFilters )
            {
                foreach ( DataColumn column in filter.GetColumns( processorContext, row ) )
                {
                    if ( !_listColumns.Contains( column ) )
                    {
                        _listColumns.Add( column );
                    }
                }
            }
        }

        foreach ( DataColumn column in _listColumns )
        {
            string value = row[column];
            // Empty values add nothing to the group name.
            if ( string.IsNullOrEmpty( value ) ) continue;

            yield return value;
        }
    }

    private string ProcessString( string strSource )
    {
        string strRet = string.Empty;

        switch ( _groupFieldPart )
        {
            case RuleSelectionRow_FilterSimple.GroupTextPart.Field:
                strRet = strSource;
                break;
            case RuleSelectionRow_FilterSimple.GroupTextPart.FieldFront:
                {
                    // The offset is counted from the front and clamped between 0 and the length.
                    // For example, with offset 2, length 3 and "ABCDEFG", the start is 2 and the
                    // length is 3, giving "CDE". With "AB" and offset 5, the start is 2 and the
                    // length is 0, giving "".
                    int iOffERel = Math.Min( _groupFieldOffset, strSource.Length );
                    iOffERel = Math.Max( iOffERel, 0 );
                    int iLenERel = Math.Min( _groupFieldLength, ( strSource.Length - iOffERel ) );
                    iLenERel = Math.Max( iLenERel, 0 );

                    strRet = strSource.Substring( iOffERel, iLenERel );
                    break;
                }
            case RuleSelectionRow_FilterSimple.GroupTextPart.FieldEnd:
                {
                    // The start is counted back from the end. For example, with offset 1, length 3
                    // and "ABCDEFG", the start is 7 − 1 − 3 = 3, giving "DEF". With "AB", the
                    // start is −2, which is clamped to 0, and the length is 2, giving "AB".
                    int iOffERel = Math.Min( strSource.Length - _groupFieldOffset - _groupFieldLength, strSource.Length );
                    iOffERel = Math.Max( iOffERel, 0 );
                    int iLenERel = Math.Min( _groupFieldLength, ( strSource.Length - iOffERel ) );
                    iLenERel = Math.Max( iLenERel, 0 );

                    strRet = strSource.Substring( iOffERel, iLenERel );
                    break;
                }
        }

        return strRet;
    }

}
