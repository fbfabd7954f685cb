/*
 * Checks each cell-cleaning rule by running it through the RuleRunner helpers over a small table
 * given as header text and row texts, with cells joined by "|", then comparing the rows that come
 * back. Most tests build one rule, add it with AddCell and read the cleaned cell through Clean.
 * Tests that need several rows or other columns call NewRules and Run directly and compare the
 * whole result, header first. Passing a column name to AddCell picks the column the rule writes
 * to, going by the expected rows; SelectColumns names a key column after the rule is added.
 */
using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using Xunit;
using static DataAppSharedEngine.Tests.DataClean.RuleRunner;
using AddAt = DataApp.Shared.Engine.DataClean.Rules.Operation.Shared.Rule_AddTextAction.Action;

namespace DataAppSharedEngine.Tests.DataClean;

/// <summary>One run per cell operation over a one-column table: input cell, expected cell.</summary>
public class CellOperationTests
{
    /// <summary>
    /// Runs one rule over a one-column table with header "C" and a single row; index 0 of the
    /// result is the header, so [1] is the cleaned cell.
    /// </summary>
    private static string Clean(RuleOperationCell_Base rule, string cell)
        => NewRules().AddCell(rule).Run("C", cell)[1];

    /// <summary>
    /// Title case also lowers the rest of each word, so "SMITH" becomes "Smith".
    /// </summary>
    [Theory]
    [InlineData(RuleOperationCell_ChangeCase.CaseChange.Upper, "ann smith", "ANN SMITH")]
    [InlineData(RuleOperationCell_ChangeCase.CaseChange.Title, "ann SMITH", "Ann Smith")]
    public void ChangeCase(RuleOperationCell_ChangeCase.CaseChange change, string cell, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_ChangeCase { NewCase = change }, cell));

    [Fact]
    public void DateTimeAdd_StepsPerRowAndPads()
    {
        // The start is fixed at 5 January 2024, and each row should get the next date.
        var rule = new RuleOperationCell_DateTimeAdd
        {
            Source = RuleOperationCell_DateTimeAdd.DateSource.Manual, Start = new DateTime(2024, 1, 5),
            Display = RuleOperationCell_DateTimeAdd.Format.Custom, DisplayManual = "yyyy-MM-dd", Position = { TextAction = AddAt.AddEnd },
        };
        // Row one gets the date added after " - " to "Due"; the empty second row gets the next day
        // alone, with no separator.
        Assert.Equal(new[] { "C", "Due - 2024-01-05", "2024-01-06" }, NewRules().AddCell(rule).Run("C", "Due", ""));
    }

    [Fact]
    public void DateTimeReplace_AddsADay()
    {
        // With en-GB, "05/01/2024" is read as 5 January, so adding one day gives 6 January.
        var rule = new RuleOperationCell_DateTimeReplace
        {
            MatchRegionName = "en-GB", Action = RuleOperationCell_DateTimeReplace.ReplaceOperation.Add, ActionTimeSpan = TimeSpan.FromDays(1),
            OutputFormat = RuleOperationCell_DateTimeReplace.Format.Custom, FormatCustom = "yyyy-MM-dd",
        };
        // Only the date is rewritten; the text around it stays.
        Assert.Equal("Paid 2024-01-06, ok", Clean(rule, "Paid 05/01/2024, ok"));
    }

    [Fact]
    public void DateTimeReplace_ManualTwentyFourHourPatternAndMatchOnTheDateAlone()
    {
        // HH in the manual pattern reads 13:45 as a 24-hour time, which the output pattern keeps,
        // so only the day moves.
        var rule = new RuleOperationCell_DateTimeReplace
        {
            MatchRegionName = "en-GB", MatchFormat = RuleOperationCell_DateTimeReplace.MatchMethod.Manual, MatchExpression = "dd/MM/yyyy HH:mm",
            Action = RuleOperationCell_DateTimeReplace.ReplaceOperation.Add, ActionTimeSpan = TimeSpan.FromDays(1),
            OutputFormat = RuleOperationCell_DateTimeReplace.Format.Custom, FormatCustom = "yyyy-MM-dd HH:mm",
        };
        Assert.Equal("Paid 2024-01-06 13:45", Clean(rule, "Paid 05/01/2024 13:45"));

        // The match date carries a time of 9:30, yet the cell's date has no time at all.
        rule = new RuleOperationCell_DateTimeReplace
        {
            MatchRegionName = "en-GB", Match = RuleOperationCell_DateTimeReplace.ReplaceMatch.DateTime, MatchDateTime = new DateTime(2024, 1, 5, 9, 30, 0),
            Action = RuleOperationCell_DateTimeReplace.ReplaceOperation.Replace, ActionDateTime = new DateTime(2024, 2, 1, 8, 0, 0), ActionIncludeTime = true,
            OutputFormat = RuleOperationCell_DateTimeReplace.Format.Custom, FormatCustom = "yyyy-MM-dd",
        };
        // The cell's "05/01/2024" still matches and is replaced by 1 February, while "06/01/2024"
        // is left as it was.
        Assert.Equal("2024-02-01 and 06/01/2024", Clean(rule, "05/01/2024 and 06/01/2024"));
    }

    /// <summary>
    /// HTML with Encode escapes &lt; and &amp;; URL with Encode false decodes %20 to a space and
    /// %2F to a slash.
    /// </summary>
    [Theory]
    [InlineData(RuleOperationCell_HTMLEncode.EncodingType.HTML, true, "a<b & c", "a&lt;b &amp; c")]
    [InlineData(RuleOperationCell_HTMLEncode.EncodingType.URL, false, "a%20b%2Fc", "a b/c")]
    public void HTMLEncode(RuleOperationCell_HTMLEncode.EncodingType type, bool encode, string cell, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_HTMLEncode { Encoding = type, Encode = encode }, cell));

    [Theory]
    [InlineData(RuleOperationCell_HTMLExtract.TruncateAction.Leave, "Hello big World")]
    [InlineData(RuleOperationCell_HTMLExtract.TruncateAction.TruncateWord, "Hello...")]
    public void HTMLExtract(RuleOperationCell_HTMLExtract.TruncateAction action, string expected)
    {
        // MaxLength is 10, while the visible text "Hello big World" is 15 characters; the script's
        // content is dropped along with the tags.
        var rule = new RuleOperationCell_HTMLExtract { Action = action, MaxLength = 10 };
        // TruncateWord yields "Hello..." (8 characters), not "Hello big..." (12), so the dots
        // count toward the limit.
        Assert.Equal(expected, Clean(rule, "<p>Hello <b>big</b> World<script>x()</script></p>"));
    }

    [Fact]
    public void LookupFill_FromKeyColumn()
    {
        // Code is the key column and Country the column filled.
        var rules = NewRules();
        var rule = new RuleOperationCell_LookupFill { LookupItems = { new LookupItem("FR", "France") } };
        rules.AddCell(rule, new[] { "Country" });
        rule.ColumnKeyID = rules.SelectColumns("Code");
        // "fr" matches the item "FR", so case is ignored; "DE" has no item and keeps "?".
        Assert.Equal(new[] { "Code|Country", "fr|France", "DE|?" }, rules.Run("Code|Country", "fr|?", "DE|?"));
    }

    [Fact]
    public void LookupFill_IgnoringAccentsOnTheRowKey()
    {
        var rules = NewRules();
        // IgnoreAccents lets the item "Cote" match the row key "Côte".
        var rule = new RuleOperationCell_LookupFill { IgnoreAccents = true, LookupItems = { new LookupItem("Cote", "Coast") } };
        rules.AddCell(rule, new[] { "Kind" });
        rule.ColumnKeyID = rules.SelectColumns("Name");
        Assert.Equal(new[] { "Name|Kind", "Côte|Coast" }, rules.Run("Name|Kind", "Côte|?"));
    }

    [Fact]
    public void LookupReplace_WholeWords()
    {
        // With WholeWord, "St" inside "Stone" is left alone.
        var rule = new RuleOperationCell_LookupReplace { WholeWord = true, LookupItems = { new("St", "Street"), new("Rd", "Road") } };
        Assert.Equal("1 Stone Street, 2 Road", Clean(rule, "1 Stone St, 2 Rd"));

        // With IgnoreAccents, "cafe" matches "café" and the whole accented word is replaced.
        rule = new RuleOperationCell_LookupReplace { IgnoreAccents = true, LookupItems = { new("cafe", "tea") } };
        Assert.Equal("tea bar", Clean(rule, "café bar"));
    }

    [Fact]
    public void LookupReplace_ItemsAssignedAfterTheRuleRan()
    {
        var rules = NewRules();
        var rule = new RuleOperationCell_LookupReplace();
        rules.AddCell(rule);
        // With no items the cell comes back unchanged.
        Assert.Equal("Main St", rules.Run("Road", "Main St")[1]);
        // A collection assigned after a run takes effect on the next Run of the same rules.
        rule.LookupItems = new LookupItemCollection { new("St", "Street") };
        Assert.Equal("Main Street", rules.Run("Road", "Main St")[1]);
    }

    [Fact]
    public void NumbersAdd_CountsRows()
    {
        // Start 7 and step 3 give 7 for row one and 10 for row two, both written as three digits
        // here.
        var rule = new RuleOperationCell_NumbersAdd { Start = 7, Step = 3, ZeroPadding = 2 };
        Assert.Equal(new[] { "C", "007 - Ann", "010" }, NewRules().AddCell(rule).Run("C", "Ann", ""));
    }

    /// <summary>
    /// Only the numbers at the front and end go, with their spaces; the inner "4" stays.
    /// </summary>
    [Fact]
    public void NumbersRemove_FrontAndEnd()
        => Assert.Equal("Main 4 St", Clean(new RuleOperationCell_NumbersRemove(), "12 Main 4 St 3"));

    [Fact]
    public void NumbersReplace_AddsToEach()
    {
        // Adding 10 to each number turns 5 into 15 and 20 into 30.
        var rule = new RuleOperationCell_NumbersReplace { Action = RuleOperationCell_NumbersReplace.ReplaceOperation.Add, NumberReplace = 10 };
        Assert.Equal("15 apples, 30 pears", Clean(rule, "5 apples, 20 pears"));

        // Keep_Match with no number and Digits 0 leaves the text as it was.
        rule = new RuleOperationCell_NumbersReplace { Action = RuleOperationCell_NumbersReplace.ReplaceOperation.Keep_Match, NumberReplace = null, Digits = 0 };
        Assert.Equal("5 apples, 20 pears", Clean(rule, "5 apples, 20 pears"));
    }

    [Fact]
    public void NumbersReplace_WholeNumbersKeepTheirSignAndZeroIsWritten()
    {
        // MatchWholeNumber reads "-10" with its sign, so -10 + 10 = 0, and that 0 is written
        // rather than dropped.
        var rule = new RuleOperationCell_NumbersReplace { Action = RuleOperationCell_NumbersReplace.ReplaceOperation.Add, NumberReplace = 10, MatchWholeNumber = true, Digits = 0 };
        Assert.Equal("0 apples, 15 pears", Clean(rule, "-10 apples, 5 pears"));
    }

    /// <summary>
    /// Default settings put a space before each capital but the first.
    /// </summary>
    [Fact]
    public void SpaceAdd_BeforeCapitals()
        => Assert.Equal("Hello Big World", Clean(new RuleOperationCell_SpaceAdd(), "HelloBigWorld"));

    [Theory]
    [InlineData(RuleOperationCell_SpaceAdd.CharacterClass.Punctuation)]
    [InlineData(RuleOperationCell_SpaceAdd.CharacterClass.Specific_Characters)]
    public void SpaceAdd_AfterPunctuationNotBesideASpace(RuleOperationCell_SpaceAdd.CharacterClass characters)
    {
        // For both character sources the comma gets a space after it only where none follows, so
        // "a,b, c" becomes "a, b, c".
        var rule = new RuleOperationCell_SpaceAdd { ExpandSource = characters, SpecificCharacters = ",", ExpandWhere = RuleOperationCell_SpaceAdd.Placement.After };
        Assert.Equal("a, b, c", Clean(rule, "a,b, c"));
    }

    /// <summary>
    /// Tabs and line breaks count as spaces: both ends are trimmed and inner runs become one space.
    /// </summary>
    [Fact]
    public void SpaceRemove_TrimsAndCollapses()
        => Assert.Equal("a b", Clean(new RuleOperationCell_SpaceRemove(), " \ta  \t b \r\n"));

    [Fact]
    public void SplitName_Swaps()
    {
        // Splitting on a space and swapping parts 0 and 1 turns "John Smith" into "Smith John".
        var rule = new RuleOperationCell_SplitName { SplitOn = " ", Action = RuleOperationCell_SplitName.SplitAction.Swap, Position1 = 0, Position2 = 1 };
        Assert.Equal("Smith John", Clean(rule, "John Smith"));
    }

    [Fact]
    public void SplitURL_KeepsHostAndPath()
    {
        // With schema, port, page, query and fragment off, only host and path are left, without
        // "://" or ":8080".
        var rule = new RuleOperationCell_SplitURL { IncludeSchema = false, IncludePort = false, IncludePage = false, IncludeQuery = false, IncludeFragment = false };
        Assert.Equal("www.site.com/dir/", Clean(rule, "https://www.site.com:8080/dir/page.html?q=1#top"));
    }

    /// <summary>
    /// AddFront with offset 0 puts "Mr " before "Ann"; AddEnd with offset 1 inserts it one
    /// character before the end, giving "AnMr n".
    /// </summary>
    [Theory]
    [InlineData(AddAt.AddFront, 0, "Mr Ann")]
    [InlineData(AddAt.AddEnd, 1, "AnMr n")]
    public void TextAdd(AddAt at, int offset, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_TextAdd { Text = "Mr ", Position = { TextAction = at, Offset = offset } }, "Ann"));

    [Fact]
    public void TextAddExpression_ReadsOtherColumns()
    {
        // [First] names a column and [#2] picks one by position; it yields "Lee", the second
        // column, so positions count from 1. Replace writes the result over the empty Full cell.
        var rule = new RuleOperationCell_TextAddExpression { Expression = "[First] + ' ' + [#2]", Position = { TextAction = AddAt.Replace } };
        Assert.Equal(new[] { "First|Last|Full", "Ann|Lee|Ann Lee" }, NewRules().AddCell(rule, new[] { "Full" }).Run("First|Last|Full", "Ann|Lee|"));
    }

    [Fact]
    public void TextAddExpression_FallbackTypeForUntypedColumns()
    {
        // With the NumberInteger fallback, "10" and "9" are compared as numbers, so 10 > 9 gives
        // "True", read from the third cell of the first data row.
        var rule = new RuleOperationCell_TextAddExpression { Expression = "[A] > [B]", TypeFallback = StorageType.NumberInteger, Position = { TextAction = AddAt.Replace } };
        Assert.Equal("True", NewRules().AddCell(rule, new[] { "Sum" }).Run("A|B|Sum", "10|9|")[1].Split('|')[2]);
    }

    [Fact]
    public void TextAddRandom_DigitsOfLength()
    {
        // Length is fixed at 6, and with letters and punctuation off only digits remain.
        var rule = new RuleOperationCell_TextAddRandom
        {
            MinLength = 6, MaxLength = 6, IncludeCharactersUpper = false, IncludeCharactersLower = false, IncludePunctuation = false,
            Position = { TextAction = AddAt.AddEnd },
        };
        // AddEnd joins the random text to "id" with " - ".
        Assert.Matches(@"^id - \d{6}$", Clean(rule, "id"));
    }

    /// <summary>
    /// Text formatting with RemoveAccents trims, strips accents, collapses inner spaces and tabs,
    /// and cuts three line breaks to two; JSON is indented two spaces per level.
    /// </summary>
    [Theory]
    [InlineData(RuleOperationCell_TextFormat.FormatType.Text, "  Crème \t brûlée\n\n\n end ", "Creme brulee\n\nend")]
    [InlineData(RuleOperationCell_TextFormat.FormatType.JSON, "{\"a\":[1]}", "{\n  \"a\": [\n    1\n  ]\n}")]
    public void TextFormat(RuleOperationCell_TextFormat.FormatType format, string cell, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_TextFormat { Formatting = format, RemoveAccents = true }, cell).Replace("\r\n", "\n"));

    [Fact]
    public void TextPad_Front()
        => Assert.Equal("0007", Clean(new RuleOperationCell_TextPad { PaddingChar = "0", MinLength = 4 }, "7"));

    /// <summary>
    /// On "abcdef" with offset 1 and length 3, KeepTruncate gives "abc".
    /// </summary>
    [Theory]
    [InlineData(RuleOperationCell_TextRemove.TextAnchor.KeepTruncate, "abc")]
    [InlineData(RuleOperationCell_TextRemove.TextAnchor.RemoveFromEnd, "abf")]
    public void TextRemove(RuleOperationCell_TextRemove.TextAnchor anchor, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_TextRemove { ApplyTo = anchor, Offset = 1, Length = 3 }, "abcdef"));

    [Fact]
    public void TextReplace_WholeWordIgnoringCase()
    {
        // The search ignores case, so "Cat" is replaced but "catalog" is not a whole word; "$1" is
        // written literally.
        var rule = new RuleOperationCell_TextReplace { SearchFor = "cat", ReplaceWith = "dog$1", WholeWord = true };
        Assert.Equal("dog$1 catalog dog$1", Clean(rule, "Cat catalog cat"));

        rule = new RuleOperationCell_TextReplace { SearchFor = "cafe", ReplaceWith = "tea", WholeWord = true, IgnoreAccents = true };
        Assert.Equal("tea bar", Clean(rule, "Café bar"));
    }

    [Fact]
    public void TextReplace_WholeCellHoldsEveryAlternative()
    {
        // With WholeCell only a cell that is one alternative in full is replaced: "b" becomes "x",
        // "ab" stays.
        var rule = new RuleOperationCell_TextReplace { SearchFor = "a|b", ReplaceWith = "x", WholeCell = true, SearchType = RuleOperationCell_TextReplace.SearchOptions.Regular_Expression };
        Assert.Equal(new[] { "C", "ab", "x" }, NewRules().AddCell(rule).Run("C", "ab", "b"));
    }

    /// <summary>
    /// All reverses the whole text; End with offset 1 and length 2 reverses "de", the two
    /// characters ending one before the end.
    /// </summary>
    [Theory]
    [InlineData(RuleOperationCell_TextReverse.ReverseAction.All, "fedcba")]
    [InlineData(RuleOperationCell_TextReverse.ReverseAction.End, "abcedf")]
    public void TextReverse(RuleOperationCell_TextReverse.ReverseAction action, string expected)
        => Assert.Equal(expected, Clean(new RuleOperationCell_TextReverse { Action = action, Offset = 1, Length = 2 }, "abcdef"));

    /// <summary>
    /// In "abcdefgh", offset 6 puts the section's end after "ab"; five characters do not fit before
    /// it, so only "ab" is reversed and the offset holds.
    /// </summary>
    [Fact]
    public void TextReverse_EndSectionPastTheStartKeepsTheOffset()
        => Assert.Equal("bacdefgh", Clean(new RuleOperationCell_TextReverse { Action = RuleOperationCell_TextReverse.ReverseAction.End, Offset = 6, Length = 5 }, "abcdefgh"));
}
