/*
 * Runs jobs from and to HTML, JSON, XML, text templates, SQLite and SQL Server, plus the preview
 * actions that load part of a source. Inputs are either files written into the per-instance
 * temporary folder, which also takes the output, or CSV text held in a buffer source. Jobs go
 * through BatchJobTests.Run, with the tidy rules or with none, and each test compares the written
 * text or rows. The SQL Server case calls the static SQL builders directly and needs no server.
 */
using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Actions.Preview;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Constant;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using DataApp.Shared.Engine.Scripting.Constant;
using DataApp.Shared.Engine.Scripting.Template;
using Microsoft.Data.Sqlite;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using DataAppSharedEngine.Tests.ExchangeEdit;
using Xunit;

namespace DataAppSharedEngine.Tests.Exchange
{
    /// <summary>Sources and targets of other formats, through the job manager, and the preview actions.</summary>
    public class FormatTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test writes into its own folder. Dispose
        /// deletes that folder recursively.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("formats").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Strips a leading byte-order mark so that output files can be compared with plain
        /// strings, whatever preamble the target wrote.
        /// </summary>
        private string Read(string name) => File.ReadAllText(Path.Combine(_dir, name)).TrimStart('\uFEFF');

        /// <summary>
        /// Writes the file, then returns a container on the whole folder. The source descriptor
        /// names the file within it.
        /// </summary>
        private DirectorySourceContainer Folder(string name, string text)
        {
            File.WriteAllText(Path.Combine(_dir, name), text);
            return new DirectorySourceContainer { Location = _dir };
        }

        /// <summary>A relative output name, placed under the container's folder.</summary>
        private DirectoryTargetContainer Output => new DirectoryTargetContainer { DirectoryPath = _dir };

        /// <summary>
        /// Buffered CSV with a header row; no file is written, and the text can use plain \n line
        /// ends.
        /// </summary>
        private CSVSourceBufferDescriptor Csv(string text)
            => new CSVSourceBufferDescriptor(new BufferTextSourceContainer(), new CSVSourceBufferInstance { HasHeader = true }, text);

        [Fact]
        public void HtmlJsonAndXmlSourcesAreRead()
        {
            // The first table is a decoy. ElementIndex 1 picks the second table, so this index
            // counts from 0.
            var html = new HTMLSourceDescriptor(Folder("in.html", "<html><body><table><tr><td>x</td></tr></table><table><tr><th>Name</th><th>Age</th></tr><tr><td> ann </td><td>7</td></tr></table></body></html>"),
                new HTMLSourceInstance { ElementIndex = 1, HasHeader = true }, string.Empty, "in.html");
            BatchJobTests.Run(BatchJobTests.TidyRules(), html, new CSVTargetDescriptor(Output, new CSVTargetInstanceDescriptor(), "html.csv"));
            Assert.Equal("Name,Age\r\nAnn,7", Read("html.csv"));

            // ContainerPath names the array whose objects become rows, and their keys become the
            // columns Name and Age.
            var json = new JSONSourceDescriptor(Folder("in.json", "{\"people\":[{\"Name\":\"bob\",\"Age\":3},{\"Name\":\"cy\",\"Age\":4}]}"),
                new JSONSourceInstance { ContainerPath = "people" }, string.Empty, "in.json");
            BatchJobTests.Run(BatchJobTests.TidyRules(), json, new CSVTargetDescriptor(Output, new CSVTargetInstanceDescriptor(), "json.csv"));
            Assert.Equal("Name,Age\r\nBob,3\r\nCy,4", Read("json.csv"));

            // ElementName picks each person element as a row. The Age attribute comes before the
            // Name child in the output, as the header Age,Name expects.
            var xml = new XMLSourceDescriptor(Folder("in.xml", "<people><person Age=\"5\"><Name>dee</Name></person></people>"),
                new XMLSourceInstance { ElementName = "person" }, string.Empty, "in.xml");
            BatchJobTests.Run(BatchJobTests.TidyRules(), xml, new CSVTargetDescriptor(Output, new CSVTargetInstanceDescriptor(), "xml.csv"));
            Assert.Equal("Age,Name\r\n5,Dee", Read("xml.csv"));
        }

        [Fact]
        public void MalformedInputEndsInError()
        {
            // The JSON stops in the middle of an object. The job is expected to end with Error
            // status on its tracker.
            var json = new JSONSourceDescriptor(Folder("bad.json", "{\"people\":[{\"Name\":"), new JSONSourceInstance { ContainerPath = "people" }, string.Empty, "bad.json");
            var tracker = BatchJobTests.Run(BatchJobTests.TidyRules(), json, new CSVTargetDescriptor(Output, new CSVTargetInstanceDescriptor(), "bad.csv"));
            Assert.Equal(ActionState.Status.Error, tracker.Status);
        }

        [Fact]
        public void HtmlJsonAndXmlTargetsAreWritten()
        {
            const string input = "Name,Note\nann,a < b\n";
            // Null rules pass rows through unchanged. The note "a < b" shows that HTML output
            // escapes < while the JSON output keeps it as it is.
            BatchJobTests.Run(null, Csv(input), new HTMLTargetDescriptor(Output, new HTMLTargetInstanceDescriptor(), "out.html"));
            Assert.Contains("<TD>ann</TD>", Read("out.html"), StringComparison.OrdinalIgnoreCase);
            Assert.Contains("a &lt; b", Read("out.html"));

            BatchJobTests.Run(null, Csv(input), new JSONTargetDescriptor(Output, new JSONTargetInstanceDescriptor { CompactFormat = true }, "out.json"));
            Assert.Contains("{\"Name\": \"ann\", \"Note\": \"a < b\"}", Read("out.json"));

            BatchJobTests.Run(null, Csv(input), new XMLTargetDescriptor(Output, new XMLTargetInstanceDescriptor { TableName = "Notes", RecordName = "Note" }, "out.xml"));
            var document = System.Xml.Linq.XDocument.Parse(Read("out.xml"));
            // The root is Notes, each record is Note, and the field is also Note. Element("Note")
            // twice therefore reaches the field, and XDocument unescapes its text.
            Assert.Equal("a < b", document.Root.Element("Note").Element("Note").Value);

            // FieldsAsAttributes puts each field on the record element as an attribute instead of
            // as a child element.
            BatchJobTests.Run(null, Csv(input), new XMLTargetDescriptor(Output, new XMLTargetInstanceDescriptor { TableName = "Notes", RecordName = "Row", FieldsAsAttributes = true }, "attr.xml"));
            Assert.Equal("ann", System.Xml.Linq.XDocument.Parse(Read("attr.xml")).Root.Element("Row").Attribute("Name").Value);
        }

        [Fact]
        public void TextTemplateTargetRendersRows()
        {
            // The default merge template writes the header and each row as comma-and-space
            // separated lines, each ending in CRLF.
            var profile = new TextTemplateTargetInstanceDescriptor { TextTemplate = TemplateMacro.GetDefaultMergeTemplate(), ScriptDialect = ScriptDialect.Default };
            BatchJobTests.Run(null, Csv("A,B\n1,2\n3,4\n"), new TextTemplateTargetDescriptor(Output, profile, "merge.txt"));
            Assert.Equal("A, B\r\n1, 2\r\n3, 4\r\n", Read("merge.txt"));

            // With the SQL Server dialect, the SQL template doubles the quote in O'Neil and
            // prefixes the string with N.
            profile = new TextTemplateTargetInstanceDescriptor { TextTemplate = TemplateMacro.GetSQLMergeTemplate(), ScriptDialect = ScriptDialect.SQL_Server };
            BatchJobTests.Run(null, Csv("Id,Name\n1,O'Neil\n"), new TextTemplateTargetDescriptor(Output, profile, "people.sql"));
            var sql = Read("people.sql");
            Assert.Contains("INSERT INTO @loadTable", sql);
            Assert.Contains("N'O''Neil'", sql);
            Assert.Contains("MERGE [dbo].[people] target", sql);
        }

        [Fact]
        public void SqliteTargetWritesTheTable()
        {
            var profile = new SQLiteDbTargetInstanceDescriptor { FileName = "data.db" };
            // The space in the column "First Name" becomes an underscore in the table, as the
            // query below expects. The tidy rules trim and capitalise the values.
            BatchJobTests.Run(BatchJobTests.TidyRules(), Csv("First Name,Town\n ann ,york\nbo,hull\n"), new SQLiteTableTargetDescriptor(Output, profile, "People"));

            using var connection = new SqliteConnection("Data Source=" + Path.Combine(_dir, "data.db"));
            connection.Open();
            // ORDER BY rowid returns rows in insertion order, so they compare in input order.
            using var command = new SqliteCommand("SELECT First_Name || '/' || Town FROM People ORDER BY rowid", connection);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal("Ann/York", reader.GetString(0));
            Assert.True(reader.Read());
            Assert.Equal("Bo/Hull", reader.GetString(0));
            // Clearing the pools releases any pooled connection holding data.db open, so the
            // folder can be deleted in Dispose.
            SqliteConnection.ClearAllPools();
        }

        [Fact]
        public void SqliteTargetThatCannotOpenEndsInErrorWithItsCause()
        {
            // The subfolder "missing" is never created, so SQLite cannot open the file. Its error
            // text must reach the tracker's Message.
            var profile = new SQLiteDbTargetInstanceDescriptor { FileName = Path.Combine("missing", "data.db") };
            var tracker = BatchJobTests.Run(BatchJobTests.TidyRules(), Csv("N\na\n"), new SQLiteTableTargetDescriptor(Output, profile, "People"));

            Assert.Equal(ActionState.Status.Error, tracker.Status);
            Assert.Contains("unable to open database file", tracker.Message);
        }

        [Fact]
        public void SqlServerSourceAndTargetBuildParameterisedSql()
        {
            var table = new StageTable();
            // Key marks Id, which comes out as INT NOT NULL. Full Name stays NULL and its DataSize
            // of 50 gives NVARCHAR(50).
            table.Columns.Add("Id", StorageType.Numeric).Key = true;
            var name = table.Columns.Add("Full Name", StorageType.String);
            name.DataSize = 50;

            // Schema and table are each wrapped in brackets, and a closing bracket inside a name
            // is doubled, as T-SQL quoting requires.
            Assert.Equal("SELECT * FROM [dbo].[Or]]ders]", SourceSQL.SelectSql("dbo", "Or]ders"));
            Assert.Equal("CREATE TABLE [People] ([Id] INT NOT NULL, [Full Name] NVARCHAR(50) NULL)", TargetSQLTable.CreateTableSql("People", table.Columns));
            Assert.Equal("INSERT INTO [People] ([Id], [Full Name]) VALUES (@p0, @p1)", TargetSQLTable.InsertSql("People", table.Columns));
            // With the fourth argument true, RecreateTable gives a drop then a create,
            // TruncateTable gives a truncate, and AppendData gives no statements at all.
            Assert.Equal(new[] { "DROP TABLE [People]", TargetSQLTable.CreateTableSql("People", table.Columns) },
                TargetSQLTable.PrepareTableSql("People", table.Columns, true, TableMissingAction.CreateTable, TableExistsAction.RecreateTable));
            Assert.Equal(new[] { "TRUNCATE TABLE [People]" }, TargetSQLTable.PrepareTableSql("People", table.Columns, true, TableMissingAction.CreateTable, TableExistsAction.TruncateTable));
            Assert.Empty(TargetSQLTable.PrepareTableSql("People", table.Columns, true, TableMissingAction.SkipRule, TableExistsAction.AppendData));
            // With the fourth argument false and SkipRule, the result is null rather than an empty
            // list.
            Assert.Null(TargetSQLTable.PrepareTableSql("People", table.Columns, false, TableMissingAction.SkipRule, TableExistsAction.AppendData));
            // The existence check takes the table name as the @table parameter instead of splicing
            // it into the text.
            Assert.Contains("@table", TargetSQLTable.TableExistsSql);
        }

        [Fact]
        public void PreviewActionsLoadASource()
        {
            // RowCount 2 keeps only the first two of three data rows. Row 1, column 1, counting
            // from 0, is therefore "4".
            var result = ExchangeEditTests.Run<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(new LoadBufferTableParams { Source = Csv("A,B\n1,2\n3,4\n5,6\n"), RowCount = 2 }).Result.Result;
            Assert.Equal(new[] { "A", "B" }, result.Columns.Select(c => c.Name));
            Assert.Equal(2, result.Rows.Count);
            Assert.Equal("4", result.Rows[1][1]);

            var csv = new CSVSourceDescriptor(Folder("raw.csv", "A,B\r\n1,2\r\n3,4\r\n"), new CSVSourceInstance(), string.Empty, "raw.csv");
            // LineCount 2 returns the first two raw lines, header included. Each ends with
            // Environment.NewLine, not the file's CRLF.
            var text = ExchangeEditTests.Run<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(new LoadSourceTextParams { Source = csv, LineCount = 2 }).Result;
            Assert.Equal("A,B" + Environment.NewLine + "1,2" + Environment.NewLine, text.Result);
        }
    }
}
