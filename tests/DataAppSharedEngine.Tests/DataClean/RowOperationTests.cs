/*
 * Checks each row operation against the three rows 1|a, 2|b,c,d and 3|e. A range selector with
 * StartIndex and EndIndex both 2 picks only the second row, so the range counts rows from 1. The
 * Add tests also check that editing a row template after the rule has joined the rule set lands on
 * the undo stack.
 */
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using Xunit;
using static DataAppSharedEngine.Tests.DataClean.RuleRunner;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>One run per row operation, each on the second of three rows.</summary>
public class RowOperationTests
{
    private static string[] Run(RuleOperationRow_Base rule)
    {
        var rules = NewRules();
        var second = new RuleSelectionRow_Range { StartIndex = 2, EndIndex = 2 };
        rules.RowSelectors.Add(second);
        rule.SelectorID = second.ID;
        // Split needs a column to break apart as well as rows to act on, so only it is given the
        // Tags column selector.
        if (rule is RuleOperationRow_Split split)
            split.ColumnSelectorID = rules.SelectColumns("Tags");
        rules.RowOperators.Add(rule);
        return rules.Run("Id|Tags", "1|a", "2|b,c,d", "3|e").ToArray();
    }

    [Theory]
    [InlineData(RuleOperationRow_Add.AddFill.Clone, "2|b,c,d")]
    [InlineData(RuleOperationRow_Add.AddFill.Values, "new|Tags")]
    public void Add_AfterSelectedRow(RuleOperationRow_Add.AddFill fill, string added)
    {
        // Clone repeats the selected row. Values fills one cell per template in column order, and
        // {Column.Name} gives the name of its own column, so the Tags cell reads "Tags".
        var rule = new RuleOperationRow_Add { Fill = fill, RowColumns = { new RowColumn { ValueTemplate = "new" }, new RowColumn { ValueTemplate = "{Column.Name}" } } };
        Assert.Equal(new[] { "Id|Tags", "1|a", "2|b,c,d", added, "3|e" }, Run(rule));
    }

    [Fact]
    public void Add_TemplateAddedAfterTheRuleIsUndoable()
    {
        var rules = NewRules();
        var rule = new RuleOperationRow_Add { Fill = RuleOperationRow_Add.AddFill.Values, SelectorID = rules.RowSelectors.OfType<RuleSelectionRow_All>().Single().ID };
        rules.RowOperators.Add(rule);
        // The template is added and changed only after the rule is in the rule set. The undo below
        // must restore the value the template had when it was first added.
        rule.RowColumns.Add(new RowColumn());
        var template = rule.RowColumns[0].ValueTemplate;
        rule.RowColumns[0].ValueTemplate = "new";
        Assert.Equal(new[] { "Id", "1", "new" }, rules.Run("Id", "1"));
        Assert.True(rules.UndoBroker.UndoStack.Undo());
        Assert.Equal(template, rule.RowColumns[0].ValueTemplate);
    }

    [Fact]
    public void Delete_SelectedRow()
        => Assert.Equal(new[] { "Id|Tags", "1|a", "3|e" }, Run(new RuleOperationRow_Delete()));

    /// <summary>
    /// Each comma-separated piece of the selected row's Tags cell becomes its own row, and each of
    /// those rows repeats the Id cell 2.
    /// </summary>
    [Fact]
    public void Split_CellIntoClonedRows()
        => Assert.Equal(new[] { "Id|Tags", "1|a", "2|b", "2|c", "2|d", "3|e" }, Run(new RuleOperationRow_Split { SplitOnText = "," }));
}
