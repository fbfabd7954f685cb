/*
 * Checks that a rule set survives a save and reload, and that its edits go through the undo stack.
 * The round-trip test builds one rule of each family: a row filter, a column split, a row add and
 * a cell text add. It runs that set to get the expected rows, saves it, loads it back, and
 * compares both the stored settings and a second run. The other tests use two cell rules that each
 * put text in front of the cell, so the output order shows which rule ran first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using Xunit;
using static DataAppSharedEngine.Tests.DataClean.RuleRunner;
using AddAt = DataApp.Shared.Engine.DataClean.Rules.Operation.Shared.Rule_AddTextAction.Action;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>A rule set saved and loaded back, and its undo stack.</summary>
public class RuleSetTests
{
    [Fact]
    public void SaveAs_ThenFromFile_KeepsEveryFamily()
    {
        var rules = NewRules();
        // The filter picks rows whose tag contains "x". Of the inputs below, only the first row,
        // with tag "xy", matches.
        var tagged = new RuleSelectionRow_FilterSimple { Name = "Tagged", Filters = { new RowFilter { ColumnSelectorID = rules.SelectColumns("tag"), CompareType = RowFilter.ValueCompareType.Contain, Value = "x" } } };
        rules.RowSelectors.Add(tagged);
        rules.ColumnOperators.Add(new RuleOperationColumn_Split { SelectorID = rules.SelectColumns("name"), SplitOnText = " ", UseSourceColumn = true, SplitColumns = { new SplitColumn { NameTemplate = "last" } } });
        rules.RowOperators.Add(new RuleOperationRow_Add { SelectorID = tagged.ID, Fill = RuleOperationRow_Add.AddFill.Values, RowColumns = { new RowColumn { ValueTemplate = "added" } } });
        rules.AddCell(new RuleOperationCell_TextAdd { Text = "!", Position = { TextAction = AddAt.AddEnd, Offset = 1 } }, new[] { "tag" });
        // The expected rows are taken before saving, so the loaded copy must reproduce the
        // original's run exactly.
        var expected = rules.Run("name|tag", "ann lee|xy", "bob|z");

        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // Saving under a .json name stores the file with the .dataclean extension, as the next
            // assertion expects, and clears the changed flag.
            rules.SaveAs(Path.Combine(folder, "rules.json"));
            Assert.Equal(Path.Combine(folder, "rules.dataclean"), rules.FileName);
            Assert.False(rules.HasChanged());

            var loaded = DataCleanRules.FromFile(rules.FileName);
            // The four column selectors are traced as follows: the default all-columns one, tag
            // from the filter, name from the split, and the tag list added by AddCell, which the
            // next line finds last. The three row selectors are the header and all-rows defaults
            // plus Tagged.
            Assert.Equal(("rules", 4, 3), (loaded.Name, loaded.ColumnSelectors.Count, loaded.RowSelectors.Count));
            Assert.Equal("tag", loaded.ColumnSelectors.OfType<RuleSelectionColumn_List>().Last().Columns.Single().ColumnName);
            var filter = loaded.RowSelectors.OfType<RuleSelectionRow_FilterSimple>().Single();
            Assert.Equal(("Tagged", tagged.ID, "x"), (filter.Name, filter.ID, filter.Filters.Single().Value));
            Assert.Equal("last", loaded.ColumnOperators.OfType<RuleOperationColumn_Split>().Single().SplitColumns.Single().NameTemplate);
            Assert.Equal(tagged.ID, loaded.RowOperators.OfType<RuleOperationRow_Add>().Single().SelectorID);
            var cell = loaded.CellOperators.OfType<RuleOperationCell_TextAdd>().Single();
            Assert.Equal(("!", AddAt.AddEnd, 1), (cell.Text, cell.Position.TextAction, cell.Position.Offset));
            // Trace of the expected rows. "ann lee" splits into name ann and last lee, and "!"
            // goes in at offset 1 of "xy", giving "x!y". Because that row contains x, an "added"
            // row follows it; its last is empty and its empty tag becomes "!". bob has no space
            // and gets "!z".
            Assert.Equal(new[] { "name|last|tag", "ann|lee|x!y", "added||!", "bob||!z" }, expected);
            Assert.Equal(expected, loaded.Run("name|tag", "ann lee|xy", "bob|z"));
        }
        finally
        {
            // The recursive delete removes the saved file together with its folder, even when an
            // assertion fails.
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SaveAs_ThenFromFile_KeepsRandomTextLengthsAboveTheDefaultMaximum()
    {
        var rules = NewRules();
        // Both lengths lie above the default maximum named in the test. Reading back exactly 30
        // and 50 shows that saving and loading leave them unchanged.
        rules.AddCell(new RuleOperationCell_TextAddRandom { MinLength = 30, MaxLength = 50 });
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            rules.SaveAs(Path.Combine(folder, "rules.dataclean"));
            var loaded = DataCleanRules.FromFile(rules.FileName).CellOperators.OfType<RuleOperationCell_TextAddRandom>().Single();
            Assert.Equal((30, 50), (loaded.MinLength, loaded.MaxLength));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Two rules, A then B, on all columns and rows each put their text before the cell. A runs
    /// first, so "x" becomes "BAx"; that output shows the run order.
    /// </summary>
    private static (DataCleanRules Rules, RuleOperationCell_TextAdd First) TwoPrefixes()
    {
        var rules = NewRules();
        var first = new RuleOperationCell_TextAdd { Text = "A" };
        rules.AddCell(first).AddCell(new RuleOperationCell_TextAdd { Text = "B" });
        return (rules, first);
    }

    [Fact]
    public void UndoRedo_PropertyChange()
    {
        var (rules, first) = TwoPrefixes();
        // Setting Text is recorded on the rule set's undo stack with no explicit call, which is
        // why the undo that follows has something to undo.
        first.Text = "C";
        Assert.Equal("BCx", rules.Run("c", "x")[1]);
        Assert.True(rules.UndoBroker.UndoStack.Undo());
        Assert.Equal(("A", "BAx"), (first.Text, rules.Run("c", "x")[1]));
        Assert.True(rules.UndoBroker.UndoStack.Redo());
        Assert.Equal(("C", "BCx"), (first.Text, rules.Run("c", "x")[1]));
    }

    [Fact]
    public void Clone_RunsLikeItsOriginalAndItsEditsAreUndoable()
    {
        var (rules, _) = TwoPrefixes();
        // The clone must run the same, yet own its rules and its undo stack. Editing it leaves the
        // original's output at "BAx", and undoing on the clone restores its own result.
        var copy = rules.Clone();
        Assert.Equal("BAx", copy.Run("c", "x")[1]);
        ((RuleOperationCell_TextAdd)copy.CellOperators[0]).Text = "C";
        Assert.Equal(("BCx", "BAx"), (copy.Run("c", "x")[1], rules.Run("c", "x")[1]));
        Assert.True(copy.HasChanged());
        Assert.True(copy.UndoBroker.UndoStack.Undo());
        Assert.Equal("BAx", copy.Run("c", "x")[1]);
    }

    [Fact]
    public void Remove_IsReportedToListeners()
    {
        var (rules, first) = TwoPrefixes();
        var actions = new List<CleanerChangeAction>();
        rules.CleanerChanged += (_, args) => actions.Add(args.Action);
        // Removing a rule from CellOperators raises CleanerChanged exactly once, with the Removed
        // action.
        rules.CellOperators.Remove(first);
        Assert.Equal(new[] { CleanerChangeAction.Removed }, actions);
    }

    [Fact]
    public void UndoRedo_Move()
    {
        var (rules, first) = TwoPrefixes();
        // Moving A to index 1 reverses the run order, so the output becomes "ABx". Undo and redo
        // must restore both the index and the output.
        rules.CellOperators.MoveItem(0, 1);
        Assert.Equal(("ABx", 1), (rules.Run("c", "x")[1], rules.CellOperators.IndexOf(first)));
        Assert.True(rules.UndoBroker.UndoStack.Undo());
        Assert.Equal(("BAx", 0), (rules.Run("c", "x")[1], rules.CellOperators.IndexOf(first)));
        Assert.True(rules.UndoBroker.UndoStack.Redo());
        Assert.Equal(("ABx", 1), (rules.Run("c", "x")[1], rules.CellOperators.IndexOf(first)));
    }
}
