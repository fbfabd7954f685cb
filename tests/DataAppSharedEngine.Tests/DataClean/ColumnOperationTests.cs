/*
 * Checks each column operation by building a fresh rule set, pointing the operation at a column
 * selector and running the table A|B|C with the one row x|y|z through RuleRunner.Run. That run
 * returns the header line and then each output row, all joined with '|'. The shared Run helper
 * covers the simple cases. Split and Update build their own rule sets because they need other
 * input or an extra cell rule.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using Xunit;
using static DataAppSharedEngine.Tests.DataClean.RuleRunner;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>One run per column operation over the table A|B|C with the row x|y|z.</summary>
public class ColumnOperationTests
{
    private static string[] Run(RuleOperationColumn_Base rule, params string[] columns)
    {
        var rules = NewRules();
        // With no names given, the rule's SelectorID is left as it stands. The Add test relies on
        // this, since it takes no source column.
        if (columns.Length > 0)
            rule.SelectorID = rules.SelectColumns(columns);
        rules.ColumnOperators.Add(rule);
        return rules.Run("A|B|C", "x|y|z").ToArray();
    }

    [Fact]
    public void Add_PlacesNewColumnsAndSkipsExisting()
    {
        // Expected header, traced: Id lands before A by the default placement, and Note goes after
        // C because of FromRight. B is not added again because a column of that name exists, so
        // the row gains empty cells only at both ends.
        var rule = new RuleOperationColumn_Add
        {
            AddColumns =
            {
                new AddColumn { ColumnName = "Id" },
                new AddColumn { ColumnName = "Note", Position = AddColumn.AddPlacement.FromRight, Condition = AddColumn.AddCondition.Always },
                new AddColumn { ColumnName = "B" },
            },
        };
        Assert.Equal(new[] { "Id|A|B|C|Note", "|x|y|z|" }, Run(rule));
    }

    [Fact]
    public void Copy_ClonesValuesAfterSource()
        => Assert.Equal(new[] { "A|A_Copy|B|C", "x|x|y|z" }, Run(new RuleOperationColumn_Copy { Fill = RuleOperationColumn_Copy.AddFill.Clone }, "A"));

    [Fact]
    public void Delete_RemovesColumn()
        => Assert.Equal(new[] { "A|C", "x|z" }, Run(new RuleOperationColumn_Delete(), "B"));

    [Fact]
    public void Merge_JoinsIntoFirst()
        => Assert.Equal(new[] { "A_Merge|C", "x+y|z" }, Run(new RuleOperationColumn_Merge { ColumnSeparator = "+" }, "A", "B"));

    /// <summary>
    /// FromEnd with position 0 moves A to the last place. Relative with position 1 shifts A one
    /// place right, past B.
    /// </summary>
    [Theory]
    [InlineData(RuleOperationColumn_Move.MoveColumnType.FromEnd, 0, "B|C|A", "y|z|x")]
    [InlineData(RuleOperationColumn_Move.MoveColumnType.Relative, 1, "B|A|C", "y|x|z")]
    public void Move(RuleOperationColumn_Move.MoveColumnType type, int position, string header, string row)
        => Assert.Equal(new[] { header, row }, Run(new RuleOperationColumn_Move { MoveType = type, Position = position }, "A"));

    [Fact]
    public void Split_IntoSourceAndNewColumn()
    {
        var rules = NewRules();
        // UseSourceColumn keeps the first piece in Name, and the one SplitColumn takes all the
        // rest as "Lee Jones". So the text breaks only at its first space, and the template turns
        // into Name_2.
        var rule = new RuleOperationColumn_Split { SplitOnText = " ", UseSourceColumn = true, SplitColumns = { new SplitColumn { NameTemplate = "{Column.Name}_2" } } };
        rule.SelectorID = rules.SelectColumns("Name");
        rules.ColumnOperators.Add(rule);
        Assert.Equal(new[] { "Name|Name_2|Age", "Ann|Lee Jones|3" }, rules.Run("Name|Age", "Ann Lee Jones|3"));
    }

    [Fact]
    public void Update_TypesColumnsForExpressions()
    {
        var rules = NewRules();
        var rule = new RuleOperationColumn_Update { DataType = StorageType.Boolean };
        rule.SelectorID = rules.SelectColumns("A");
        rules.ColumnOperators.Add(rule);
        // With A typed as Boolean, if([A], [B], 'off') reads "yes" as true and writes B's "on"
        // into C, replacing its empty text. A itself still shows "yes".
        rules.AddCell(new RuleOperationCell_TextAddExpression { Expression = "if([A], [B], 'off')", Position = { TextAction = DataApp.Shared.Engine.DataClean.Rules.Operation.Shared.Rule_AddTextAction.Action.Replace } }, new[] { "C" });
        Assert.Equal(new[] { "A|B|C", "yes|on|on" }, rules.Run("A|B|C", "yes|on|"));
    }
}
