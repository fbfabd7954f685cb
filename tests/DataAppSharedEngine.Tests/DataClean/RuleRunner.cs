using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>Drives a rule set over a small table with the calls DataBroker makes, in its order.</summary>
internal static class RuleRunner
{
    /// <summary>A rule set seeded with the default selectors (all columns, header row, all rows).</summary>
    public static DataCleanRules NewRules() => DataCleanRules.CreateNew(true).InitialiseNew();

    /// <summary>Adds a cell rule on the given selectors, or on "all columns" / "all rows" when none are given.</summary>
    public static DataCleanRules AddCell(this DataCleanRules rules, RuleOperationCell_Base rule, string[] columns = null)
    {
        if (columns != null)
            rules.CheckColumnSelectorList(rule, columns.ToList());
        rules.CheckColumnSelectorAll(rule).CheckRowSelectorAll(rule);
        rules.CellOperators.Add(rule);
        return rules;
    }

    /// <summary>Adds a selector of the named columns (exact names) and gives its ID.</summary>
    public static Guid SelectColumns(this DataCleanRules rules, params string[] names)
    {
        var selector = new RuleSelectionColumn_List();
        foreach (var name in names)
            selector.Columns.Add(new ColumnMarker { ColumnName = name });
        rules.ColumnSelectors.Add(selector);
        return selector.ID;
    }

    /// <summary>
    /// Runs the rules; columns and each row are '|'-separated. Returns the output header then each
    /// output row, '|'-joined.
    /// </summary>
    public static List<string> Run(this DataCleanRules rules, string columns, params string[] rows)
    {
        var executor = rules.CreateExecutor();
        var stage = new DataStage();
        var context = new ProcessorContext(executor, stage);
        var schema = new StageColumnCollection();
        foreach (var name in columns.Split('|'))
            schema.Add(name);

        executor.Initialise(context);
        stage.UpdateSourceColumns(schema);
        executor.ExecuteColumnNameActions(context);
        executor.ExecuteColumnActions(context, schema, stage.ColumnMap);

        var result = new List<string>();
        foreach (var line in rows)
        {
            stage.SetSourceRow(new SourceData { Cells = line.Split('|').ToList() });
            executor.ResetRowSelectors();
            executor.ExecuteRowActions(context);
            executor.ExecuteCellActions(context);
            var values = new List<string>();
            foreach (StageRow row in stage.Output.Rows)
            {
                row.GetValues(values);
                result.Add(string.Join("|", values));
            }
            context.IncrementRow();
        }
        executor.Finalize(context);
        result.Insert(0, string.Join("|", stage.Output.Columns.Select(column => column.Name)));
        return result;
    }
}
