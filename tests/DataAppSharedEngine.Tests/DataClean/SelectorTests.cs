/*
 * Checks each column and row selector by attaching it to a cell rule that upper-cases text, so the
 * upper-cased cells in the output show exactly what the selector picked. Column tests run
 * first|last|age with one row. Row tests go through RunRows, which limits the rule to the name
 * column and runs three rows whose tags are yes, empty and no.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using Xunit;
using static DataAppSharedEngine.Tests.DataClean.RuleRunner;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>Each selector picks the cells an upper-casing rule changes.</summary>
public class SelectorTests
{
    private static RuleOperationCell_ChangeCase Upper() => new() { NewCase = RuleOperationCell_ChangeCase.CaseChange.Upper };

    [Fact]
    public void ColumnAll_EveryColumn()
    {
        var rules = NewRules();
        var rule = Upper();
        // The rule set's default all-columns selector is found rather than made, so exactly one
        // must exist, or Single throws.
        rule.ColumnSelectorID = rules.ColumnSelectors.Single(sel => sel is RuleSelectionColumn_All).ID;
        Assert.Equal(new[] { "first|last|age", "ANN|LEE|X" }, rules.AddCell(rule).Run("first|last|age", "ann|lee|x"));
    }

    [Fact]
    public void ColumnList_NamesContaining()
    {
        var rules = NewRules();
        // A case-insensitive Contain match finds "ST" in first and last but not in age.
        var list = new RuleSelectionColumn_List { Columns = { new ColumnMarker { ColumnName = "ST", ColumnType = ColumnMarker.NameCompareType.Contain, MatchCase = false } } };
        rules.ColumnSelectors.Add(list);
        var rule = Upper();
        rule.ColumnSelectorID = list.ID;
        Assert.Equal(new[] { "first|last|age", "ANN|LEE|x" }, rules.AddCell(rule).Run("first|last|age", "ann|lee|x"));
    }

    /// <summary>
    /// Case one: from "last" by name, with no end column, picks last and age. Case two: indexes 1
    /// to 2 inverted pick only age, so these indexes count from 1 and cover first and last.
    /// </summary>
    [Theory]
    [InlineData("last", "", false, "ann|LEE|X")]
    [InlineData("1", "2", true, "ann|lee|X")]
    public void ColumnRange_FromTo(string from, string to, bool byIndex, string expected)
    {
        var rules = NewRules();
        var type = byIndex ? ColumnMarker.NameCompareType.Index : ColumnMarker.NameCompareType.Equal;
        var range = new RuleSelectionColumn_Range { InvertSelection = byIndex, FromColumn = { ColumnType = type, ColumnName = from }, ToColumn = { ColumnType = type, ColumnName = to } };
        rules.ColumnSelectors.Add(range);
        var rule = Upper();
        rule.ColumnSelectorID = range.ID;
        Assert.Equal(new[] { "first|last|age", expected }, rules.AddCell(rule).Run("first|last|age", "ann|lee|x"));
    }

    /// <summary>Upper-cases "name" in the rows the selector (made, or found, in the rule set) picks.</summary>
    private static string[] RunRows(Func<DataCleanRules, RuleSelectionRow_Base> make)
    {
        var rules = NewRules();
        var selector = make(rules);
        // Default selectors found in the rule set are already in it, so only newly made ones are
        // added and none is listed twice.
        if (!rules.RowSelectors.Contains(selector))
            rules.RowSelectors.Add(selector);
        var rule = Upper();
        rule.RowSelectorID = selector.ID;
        // AddCell with "name" limits the rule to that column, so the tag column only decides which
        // rows are picked and is never changed.
        return rules.AddCell(rule, new[] { "name" }).Run("name|tag", "ann|yes", "bob|", "cy|no").ToArray();
    }

    [Fact]
    public void RowAll_EveryRow()
        => Assert.Equal(new[] { "name|tag", "ANN|yes", "BOB|", "CY|no" }, RunRows(rules => rules.RowSelectors.Single(sel => sel is RuleSelectionRow_All)));

    /// <summary>
    /// Only bob's tag is empty, so only BOB changes.
    /// </summary>
    [Fact]
    public void RowEmpty_RowsWithBlankTag()
        => Assert.Equal(new[] { "name|tag", "ann|yes", "BOB|", "cy|no" }, RunRows(rules => new RuleSelectionRow_Empty { ColumnSelectorID = rules.SelectColumns("tag") }));

    [Fact]
    public void RowEmpty_DuplicateKeepsItsColumnAndGroupName()
    {
        RuleSelectionRow_Empty duplicate = null;
        // The clone, not the original, becomes the selector. The same output as the plain Empty
        // test, together with the flag check, shows that Clone carries over both ColumnSelectorID
        // and SetGroupName.
        var result = RunRows(rules => duplicate = (RuleSelectionRow_Empty)new RuleSelectionRow_Empty { ColumnSelectorID = rules.SelectColumns("tag"), SetGroupName = true }.Clone());
        Assert.Equal(new[] { "name|tag", "ann|yes", "BOB|", "cy|no" }, result);
        Assert.True(duplicate.SetGroupName);
    }

    [Fact]
    public void RowFilterSimple_TagStartsWith()
    {
        // Start_With with MatchCase off lets "Y" match "yes" but not "no" or the empty tag.
        var filter = (DataCleanRules rules) => new RuleSelectionRow_FilterSimple
        {
            Filters = { new RowFilter { ColumnSelectorID = rules.SelectColumns("tag"), CompareType = RowFilter.ValueCompareType.Start_With, Value = "Y", MatchCase = false } },
        };
        Assert.Equal(new[] { "name|tag", "ANN|yes", "bob|", "cy|no" }, RunRows(filter));
    }

    /// <summary>
    /// The header selector applies the rule to the column names. Only the name column's header
    /// becomes NAME, and no data row changes.
    /// </summary>
    [Fact]
    public void RowHeader_RenamesColumnsOnly()
        => Assert.Equal(new[] { "NAME|tag", "ann|yes", "bob|", "cy|no" }, RunRows(rules => rules.RowSelectors.Single(sel => sel is RuleSelectionRow_Header)));

    /// <summary>
    /// The range 2 to 3 picks bob and cy, so row indexes count from 1. Inverting it picks ann
    /// alone.
    /// </summary>
    [Theory]
    [InlineData(false, "ann|yes", "BOB|", "CY|no")]
    [InlineData(true, "ANN|yes", "bob|", "cy|no")]
    public void RowRange_FromSecondRow(bool invert, params string[] expected)
        => Assert.Equal(new[] { "name|tag" }.Concat(expected), RunRows(_ => new RuleSelectionRow_Range { StartIndex = 2, EndIndex = 3, InvertSelection = invert }));
}
