/*
 * Tests for the exchange-edit layer, in which each configuration type builds an adaptor over a
 * container. The adaptor's target writes a table as text, and its source reads the text back as
 * column names and text rows. Write runs the optional preview pass over every row, then Open,
 * WriteRow per row and Close. Read opens the schema and fetches rows until null. Run starts a
 * worker action through ActionRunner and fails the test on timeout or error. Tests that switch
 * CurrentCulture restore it in a finally block, so later tests see the original culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DataApp.Shared.Engine.Actions.AsyncExchange;
using DataApp.Shared.Engine.ActionsEdit;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using Xunit;

namespace DataAppSharedEngine.Tests.ExchangeEdit
{
    public class ExchangeEditTests
    {
        /// <summary>
        /// The cells hold a comma, an ampersand and an apostrophe, each of which some format must
        /// quote or escape. The round trip compares them as text, so every format must return the
        /// exact strings.
        /// </summary>
        private static readonly string[][] s_rows = { new[] { "a, b & c", "1" }, new[] { "O'Neil", "22" } };

        private static Table Sample()
        {
            var table = new Table();
            table.Columns.Add("Name");
            // Qty is typed Integer, which is why the JSON expectation writes 1 and 22 without
            // quotes while Name stays quoted.
            table.Columns.Add("Qty").ColumnType = TextType.Integer;
            foreach (var values in s_rows)
            {
                // The row is added to the table before its cells are set. The indexer is keyed by
                // the column object, not by its position.
                var row = table.CreateRow();
                table.Rows.Add(row);
                for (int column = 0; column < values.Length; column++)
                    row[table.Columns[column]] = values[column];
            }
            return table;
        }

        /// <summary>Writes every row through the configuration's target, with the preview pass a target asks for.</summary>
        private static string Write(IConfiguration configuration, IReportSource source, IContainer container = null)
        {
            // A BufferContainer is the default so the written text can be returned; for any other
            // container type the result is null.
            container ??= new BufferContainer();
            using (ITarget target = configuration.CreateAdaptor(null, container).CreateTarget())
            {
                // The whole preview pass over all rows finishes before Open. Facts gathered from
                // every row are therefore known before the first row is written.
                if (target is ITargetPreview preview)
                {
                    preview.PreviewStart(source.Columns);
                    foreach (var row in source.Rows)
                        preview.PreviewRow(source.Columns, row);
                    preview.PreviewEnd(source.Columns);
                }
                target.Open(source.Columns);
                foreach (var row in source.Rows)
                    target.WriteRow(source.Columns, row);
                // The using block disposes the target even if a write throws.
                target.Close(true);
            }
            return (container as BufferContainer)?.BufferText;
        }

        private static (List<string> Columns, List<List<string>> Rows) Read(IConfiguration configuration, string text, IContainer container = null)
        {
            // The text is only used when no container is given. A caller passing a FileContainer
            // passes null text.
            using (ISource source = configuration.CreateAdaptor(null, container ?? new BufferContainer(text)).CreateSource())
            {
                var columns = source.OpenSchema().Select(column => column.Name).ToList();
                var rows = new List<List<string>>();
                List<string> row;
                // FetchRowText returns null at the end of the data. Each row is copied into a new
                // list, so the result does not depend on whether the source reuses its list.
                while ((row = source.FetchRowText()) != null)
                    rows.Add(new List<string>(row));
                return (columns, rows);
            }
        }

        /// <summary>Starts the action on a worker, as the windows start it, and waits for it to end without error.</summary>
        internal static ITracker<TResult> Run<TAction, TParams, TResult>(TParams parameters)
            where TAction : IAsynAction<TParams, TResult>, new()
        {
            // The progress callback is ignored. Wait returns false after 10 seconds, which fails
            // the test before Error is checked.
            var tracker = ActionRunner.Start<TAction, TParams, TResult>(parameters, _ => { });
            Assert.True(tracker.Wait(10000));
            Assert.Null(tracker.Error);
            return tracker;
        }

        /// <summary>
        /// Each entry pairs a configuration with its exact expected output. HTML uses null because
        /// only a fragment of its page is checked.
        /// </summary>
        public static IEnumerable<object[]> Formats()
        {
            // Only the cell containing a comma is quoted. The apostrophe needs no quoting in CSV,
            // and no line break follows the last record.
            yield return new object[] { new ConfigurationCSV(), "Name,Qty\r\n\"a, b & c\",1\r\nO'Neil,22" };
            yield return new object[] { new ConfigurationJSON(),
                "[\r\n\t{\r\n\t\t\"Name\": \"a, b & c\",\r\n\t\t\"Qty\": 1\r\n\t},\r\n\t{\r\n\t\t\"Name\": \"O'Neil\",\r\n\t\t\"Qty\": 22\r\n\t}\r\n]" };
            yield return new object[] { new ConfigurationXML(),
                "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<Table>\r\n" +
                "\t<Record>\r\n\t\t<Name>a, b &amp; c</Name>\r\n\t\t<Qty>1</Qty>\r\n\t</Record>\r\n" +
                "\t<Record>\r\n\t\t<Name>O&apos;Neil</Name>\r\n\t\t<Qty>22</Qty>\r\n\t</Record>\r\n</Table>" };
            // Fields as attributes are separated by a space (they were separated by ", ", which is not XML).
            yield return new object[] { new ConfigurationXML { FieldsAsAttributes = true },
                "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<Table>\r\n" +
                "\t<Record Name=\"a, b &amp; c\" Qty=\"1\"/>\r\n\t<Record Name=\"O&apos;Neil\" Qty=\"22\"/>\r\n</Table>" };
            yield return new object[] { new ConfigurationHTML(), null };
            // Every field, header names included, is wrapped in < and >, fields are joined by ";;"
            // and records by a new line.
            yield return new object[] { new ConfigurationToken { Tokens = new TokenSet { FieldOpen = "<", FieldClose = ">", FieldSeparate = ";;", RecordSeparateNewLine = true } },
                "<Name>;;<Qty>\r\n<a, b & c>;;<1>\r\n<O'Neil>;;<22>" };
            // Column width comes from the widest cell: "a, b & c" is 8 characters, so Name cells
            // pad to 8 and its dash rule is 8 + 2 = 10 long. For Qty the header's 3 characters win
            // over "1" and "22".
            yield return new object[] { new ConfigurationMarkdown(),
                "| Name     | Qty |\r\n|----------|-----|\r\n| a, b & c | 1   |\r\n| O'Neil   | 22  |" };
            // Each column pads to its widest cell and is followed by one space. Name is 8 wide
            // plus a space, giving 9 characters; Qty is 3 wide, so "1" becomes "1  " and the line
            // ends with a space.
            yield return new object[] { new ConfigurationFixedWidth(), "Name     Qty\r\na, b & c 1  \r\nO'Neil   22 " };
            // With no column types, Qty is quoted as text. The apostrophe in O'Neil is doubled
            // inside the SQL string literal.
            yield return new object[] { new ConfigurationSQL(),
                "INSERT INTO [Table] ([Name], [Qty]) VALUES ('a, b & c', '1')\r\nINSERT INTO [Table] ([Name], [Qty]) VALUES ('O''Neil', '22')" };
        }

        [Theory]
        [MemberData(nameof(Formats))]
        public void EachConfigurationWritesTheTableAndReadsItBack(BaseConfiguration configuration, string expected)
        {
            string text = Write(configuration, Sample());

            // For HTML the assertion only checks the header row and the first data row, with their
            // class attributes.
            if (expected != null)
                Assert.Equal(expected, text);
            else
                Assert.Contains("<tr>\r\n<th class=\"DC\">Name</th>\r\n<th class=\"DC\">Qty</th>\r\n</tr>\r\n<tr class=\"RO\">\r\n<td class=\"DC\">a, b &amp; c</td>\r\n<td class=\"DR\">1</td>", text);

            // CreateSource returns null for fixed width and SQL, which the test treats as
            // write-only formats and stops there.
            var source = configuration.CreateAdaptor(null, new BufferContainer(text)).CreateSource();
            if (configuration is ConfigurationFixedWidth || configuration is ConfigurationSQL)
            {
                Assert.Null(source);
                return;
            }
            // Reading back must give the header names and the exact cell text, so Qty returns as
            // "1", not as a number.
            var (columns, rows) = Read(configuration, text);
            Assert.Equal(new[] { "Name", "Qty" }, columns);
            Assert.Equal(s_rows, rows.Select(row => row.ToArray()).ToArray());
        }

        /// <summary>
        /// Each cell holds a character its format must encode. A pipe would split a Markdown cell.
        /// A raw newline or tab in an XML attribute is turned into a space by attribute-value
        /// normalization. The CSV case checks an explicit encoding header with a plain cell.
        /// </summary>
        public static IEnumerable<object[]> AwkwardCells()
        {
            yield return new object[] { new ConfigurationMarkdown(), "Bob | Pipe" };
            yield return new object[] { new ConfigurationXML { FieldsAsAttributes = true }, "line1\nline2\ttab" };
            yield return new object[] { new ConfigurationCSV { EncodingHeader = "utf-8" }, "plain" };
        }

        [Theory]
        [MemberData(nameof(AwkwardCells))]
        public void AFileWrittenUnderAnotherCultureReadsBack(BaseConfiguration configuration, string cell)
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // German culture is set so that any writer or reader relying on the current culture
            // shows up as a mismatch.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // A unique temp file name keeps parallel runs apart. The finally block deletes the
            // file whether or not the asserts pass.
            string path = Path.Combine(Path.GetTempPath(), "exchange-edit-" + Guid.NewGuid().ToString("N"));
            try
            {
                var table = new Table();
                var column = table.Columns.Add("Name");
                var row = table.CreateRow();
                table.Rows.Add(row);
                row[column] = cell;
                // Writing to a FileContainer makes Write return null, so the text is only seen by
                // reading the file back.
                Write(configuration, table, new FileContainer(path));

                var (columns, rows) = Read(configuration, null, new FileContainer(path));

                Assert.Equal(new[] { "Name" }, columns);
                // Single() on the rows and on the row means exactly one row with exactly one cell
                // must come back.
                Assert.Equal(cell, rows.Single().Single());
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [Fact]
        public void SqlUpdateDoublesOnlyClosingBracketsAndTypesValuesByColumn()
        {
            var table = new Table();
            var key = table.Columns.Add("Id");
            key.ColumnType = TextType.Integer;
            // The name holds both brackets. Only the closing bracket ends a bracket-quoted
            // identifier, so the expected text doubles "]" and leaves "[" alone.
            var name = table.Columns.Add("Na]me[x");
            var row = table.CreateRow();
            table.Rows.Add(row);
            row[key] = "7";
            row[name] = "O'Neil";

            // With UPDATE output the key column goes into the WHERE clause and the other columns
            // into SET. UseColumnTypes makes the integer key 7 appear unquoted.
            string text = Write(new ConfigurationSQL { OutputFormat = SQLOutputFormat.UPDATE, KeyColumnID = key.ID, UseColumnTypes = true }, table);

            Assert.Equal("UPDATE [Table] SET [Na]]me[x]='O''Neil' WHERE ([Id]=7)", text);
        }

        [Theory]
        [InlineData("de-DE")]
        [InlineData("th-TH")]
        public void SqlLiteralsAndHtmlStyleAreCultureInvariant(string threadCulture)
        {
            var table = new Table();
            // The values are in US form. CultureCode en-US tells the writer how to parse them,
            // independent of the thread culture.
            table.Columns.Add("Amount").ColumnType = TextType.Double;
            table.Columns.Add("Day").ColumnType = TextType.Date;
            var row = table.CreateRow();
            table.Rows.Add(row);
            row[table.Columns[0]] = "1234.5";
            row[table.Columns[1]] = "12/31/2024";
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // de-DE uses a decimal comma, and th-TH defaults to the Buddhist calendar, which would
            // change the year. The expected output keeps "1234.5" and the ISO date "2024-12-31"
            // under both cultures.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(threadCulture);
            try
            {
                string sql = Write(new ConfigurationSQL { UseColumnTypes = true, CultureCode = "en-US" }, table);
                // Under de-DE a culture-formatted 10.5 would print as "10,5", which the assertion
                // rules out.
                string html = Write(new ConfigurationHTML { FontSize = 10.5 }, table);

                Assert.Equal("INSERT INTO [Table] ([Amount], [Day]) VALUES (1234.5, '2024-12-31')", sql);
                Assert.Contains("font-size: 10.5pt;", html);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SetFromAnotherTypeCopiesTheSharedSettings()
        {
            var copy = new ConfigurationCSV();

            // The source is an HTML configuration, so only settings common to both types can be
            // copied; the test expects HasHeader and CultureCode to arrive.
            copy.SetFrom(new ConfigurationHTML { HasHeader = false, CultureCode = "de-DE" });

            Assert.Equal((false, "de-DE"), (copy.HasHeader, copy.CultureCode));
        }

        [Fact]
        public void SqlParameterizedPassesValuesAsParametersReadInTheConfiguredCulture()
        {
            var table = new Table();
            table.Columns.Add("Id").ColumnType = TextType.Integer;
            table.Columns.Add("Day").ColumnType = TextType.Date;
            table.Columns.Add("Name");
            var row = table.CreateRow();
            table.Rows.Add(row);
            row[table.Columns[0]] = "7";
            // The date is in German form and is parsed with CultureCode de-DE, then written as the
            // ISO literal '2024-12-31'.
            row[table.Columns[1]] = "31.12.2024";
            row[table.Columns[2]] = "O'Neil";

            string text = Write(new ConfigurationSQL { OutputFormat = SQLOutputFormat.Parameterized, UseColumnTypes = true, CultureCode = "de-DE" }, table);

            // Parameter types follow the column types: Integer becomes bigint, Date becomes date,
            // and the untyped text column becomes nvarchar(max). The statement sits inside an N''
            // literal, and O'Neil keeps its doubled apostrophe in the value.
            Assert.Equal("EXEC sp_executesql N'INSERT INTO [Table] ([Id], [Day], [Name]) VALUES (@p1, @p2, @p3)', " +
                "N'@p1 bigint, @p2 date, @p3 nvarchar(max)', @p1 = 7, @p2 = '2024-12-31', @p3 = 'O''Neil'", text);
        }

        [Fact]
        public void DetectDelimitersActionFindsTheSeparator()
        {
            // The quoted "a;b" cell contains a semicolon that is not a separator. Detection must
            // still settle on ';' and find two columns.
            string text = "Name;Qty\r\n\"a;b\";1\r\nc;2\r\n";
            char separator = ';';
            var adapter = AdapterMacros.CreateCSVBufferAdaptor(text, new ConfigurationCSV(), ExchangeOptionsCSV.Default());

            var result = Run<DetectDelimitersAction, DetectDelimitersParams, DetectDelimitersResult>(new DetectDelimitersParams { Source = adapter }).Result;

            var delimiters = ((ConfigurationCSV)result.Configuration).Delimeters;
            Assert.Equal(separator, delimiters.FieldSeparate);
            // Expected names come from the first line: "Name;Qty" split on ';' gives Name and Qty.
            Assert.Equal(text.Split('\r')[0].Split(separator), result.Columns.Select(column => column.Name).ToArray());
        }

        [Fact]
        public void LoadBufferTableActionLoadsRowsUpToRowCount()
        {
            // The third line "c" has one cell, so its Qty reads as null. RowCount 2 excludes the
            // header, so the fourth line "d,3" is never loaded.
            var adapter = AdapterMacros.CreateCSVBufferAdaptor("Name,Qty\r\n\"a, b\",1\r\nc\r\nd,3\r\n", new ConfigurationCSV());

            var result = Run<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(new LoadBufferTableParams { Source = adapter, RowCount = 2 }).Result;

            var table = result.Result;
            Assert.Equal(new[] { "Name", "Qty" }, table.Columns.Select(column => column.Name));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new[] { "a, b", "1" }, new[] { table.Rows[0][0], table.Rows[0][1] });
            Assert.Equal(new[] { "c", null }, new[] { table.Rows[1][0], table.Rows[1][1] });
            // The result carries the same configuration instance as the adaptor, not a copy.
            Assert.Same(adapter.Configuration, result.Configuration);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoadBufferFileActionReadsTheFirstLinesOfAFile(bool compressed)
        {
            string folder = Path.Combine(Path.GetTempPath(), "exchange-edit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Both cases expect the same text, so the action must decompress the .gz file
                // before reading lines.
                string path = Path.Combine(folder, compressed ? "data.csv.gz" : "data.csv");
                // The bytes start with a UTF-8 byte order mark and contain a non-ASCII letter, so
                // decoding must drop the mark and keep the letter.
                byte[] bytes = new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes("Name,Qty\r\nÄpfel,1\r\nc,2\r\n")).ToArray();
                // The inner using disposes the GZipStream first, which writes the compressed
                // trailer before the file is closed.
                using (Stream file = File.Create(path))
                using (Stream output = compressed ? new GZipStream(file, CompressionMode.Compress) : file)
                    output.Write(bytes, 0, bytes.Length);
                var adapter = AdapterMacros.CreateCSVFileAdaptor(path, new ConfigurationCSV());

                var result = Run<LoadBufferFileAction, LoadBufferFileParams, LoadBufferFileResult>(new LoadBufferFileParams { Source = adapter, RowCount = 2 }).Result;

                // RowCount 2 counts raw lines including the header. Each returned line ends with
                // Environment.NewLine rather than the file's \r\n.
                Assert.Equal("Name,Qty" + Environment.NewLine + "Äpfel,1" + Environment.NewLine, result.FileText);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExportTextPreviewActionPreviewsMarkdownWithWidthsFromTheRowsShown()
        {
            // RowCount 1 previews only the first data row. Widths come from the rows shown, giving
            // Name 8 from "a, b & c" and Qty 3 from its header.
            var parameters = new ExportTextPreviewParams { Configuration = new ConfigurationMarkdown(), Source = Sample(), RowCount = 1 };

            var result = Run<ExportTextPreviewAction, ExportTextPreviewParams, ExportTextPreviewResult>(parameters).Result;

            Assert.Equal("| Name     | Qty |\r\n|----------|-----|\r\n| a, b & c | 1   |", result.Result);
        }

        [Fact]
        public void ClipboardTextBecomesACellBlockAndBack()
        {
            var paste = ConfigurationExtensions.CreateDefault_PasteCSV();

            // The second line has three cells against two in the first. The block widens to 3
            // columns and 2 × 3 = 6 cells, with the missing cell left empty.
            var block = "a\tb\r\n1\t2\t3".ToCellBlock(ExchangeOptionsCSV.Default(), paste);

            Assert.Equal(3, block.Columns.Count);
            Assert.Equal(6, block.CellCount);
            // GetValue takes row then column, so (1, 2) is the third cell of the second line.
            Assert.Equal("3", block.GetValue(1, 2));
            // Converting back writes the padded empty cell, so the first line gains a trailing
            // tab.
            Assert.Equal("a\tb\t\r\n1\t2\t3", block.ToText(paste));
        }
    }
}
