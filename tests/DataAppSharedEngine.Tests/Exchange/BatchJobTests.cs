/*
 * Tests for the batch clean job. Each test builds source and target descriptors over files in its
 * own temporary folder, queues them on a JobExecuteManager with a rule set from TidyRules, waits
 * on the returned tracker, then checks the written output or the tracker's status, row count and
 * message. Run wraps the usual sequence: start processing, queue one task, wait for the tracker,
 * poll until the manager is idle, then stop. Some tests drive the manager directly to cover two
 * concurrent jobs, a stop right after the wait, and a stop while a row fetch is held open by
 * PausingSource.
 */
using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Instance;
using DataApp.Shared.Engine.Exchange.Constant;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Shared;
using Xunit;

namespace DataAppSharedEngine.Tests.Exchange
{
    /// <summary>The batch clean job: sources and targets run through the job manager.</summary>
    public class BatchJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own directory and
        /// reused names such as in.csv and out.csv never collide across tests.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("batch").FullName;

        /// <summary>
        /// Deletes recursively, taking the inputs, outputs and any log subfolders with it.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Both source files and target paths go through this, so every file a test reads or writes
        /// lives under _dir.
        /// </summary>
        private string PathOf(string name) => Path.Combine(_dir, name);

        /// <summary>Rules that trim spaces and title-case every cell of every data row.</summary>
        internal static DataCleanRules TidyRules()
        {
            // The tests rely on the default rule set having at least one column selector, an
            // all-rows selector and a header selector; First throws if a selector type is absent.
            var rules = DataCleanRules.CreateNew(true).InitialiseNew();
            var rows = rules.RowSelectors.OfType<RuleSelectionRow_All>().First();
            var trim = new RuleOperationCell_SpaceRemove();
            var title = new RuleOperationCell_ChangeCase { NewCase = RuleOperationCell_ChangeCase.CaseChange.Title };
            // Trim is added to CellOperators before title-case. In the first test "  alice  smith
            // " comes out as "Alice Smith", with the double inner space reduced to one.
            foreach (var rule in new RuleOperationCell_Base[] { trim, title })
            {
                rules.CellOperators.Add(rule);
                // Both rules point by ID at the first column selector and the all-rows selector; a
                // later test changes that shared selector's grouping through this same object.
                rule.ColumnSelectorID = rules.ColumnSelectors[0].ID;
                rule.RowSelectorID = rows.ID;
            }
            return rules;
        }

        /// <summary>
        /// Passing null rules hands null to StartProcessing rather than a one-item array.
        /// </summary>
        internal static DataCleanTracker Run(DataCleanRules rules, ISourceDescriptor source, ITargetDescriptor target)
        {
            var manager = new JobExecuteManager(true);
            manager.StartProcessing(rules == null ? null : new[] { rules });
            var tracker = manager.QueueCleanTask(source, target);
            tracker.WaitComplete(20000);
            // After the tracker completes, polls at most 200 times 10 ms, about two seconds, for
            // the manager to go idle before stopping it.
            for (int wait = 0; manager.IsActive() && wait < 200; wait++)
                System.Threading.Thread.Sleep(10);
            manager.StopProcessing();
            // Fails the test if the 20 second wait ran out before the job finished.
            Assert.True(tracker.IsCompleted(), "job did not finish");
            return tracker;
        }

        private CSVSourceDescriptor CsvFile(string name, string text)
        {
            File.WriteAllText(PathOf(name), text);
            // HasHeader makes the first line the column names, so data rows start from the second
            // line.
            return new CSVSourceDescriptor(new DirectorySourceContainer { Location = _dir }, new CSVSourceInstance { HasHeader = true }, string.Empty, name);
        }

        /// <summary>
        /// The target takes a full path, while the source takes the folder and a bare file name.
        /// </summary>
        private CSVTargetDescriptor CsvTarget(string name, CSVTargetInstanceDescriptor profile = null)
            => new CSVTargetDescriptor(new DirectoryTargetContainer { DirectoryPath = _dir }, profile ?? new CSVTargetInstanceDescriptor(), PathOf(name));

        [Fact]
        public void CsvFileIsCleanedIntoCsvFile()
        {
            // The quoted field keeps its embedded comma as one value, and the output is expected
            // to requote it, use CRLF line endings and end without a trailing newline.
            var tracker = Run(TidyRules(), CsvFile("in.csv", "Name,City\r\n  alice  smith ,\"london, uk\"\r\nBOB,paris\r\n"), CsvTarget("out.csv"));

            Assert.True(tracker.IsSucessful());
            // RowCount covers the two data rows, not the header.
            Assert.Equal(2, tracker.RowCount);
            Assert.True(tracker.Duration >= 0);
            // TrimStart drops a leading byte-order mark, so the comparison holds whether or not
            // the writer emits one.
            Assert.Equal("Name,City\r\nAlice Smith,\"London, Uk\"\r\nBob,Paris", File.ReadAllText(PathOf("out.csv")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void CsvTextBufferIsReadAsSource()
        {
            // The CSV text is passed in directly; its LF endings come out as CRLF in the target
            // file.
            var source = new CSVSourceBufferDescriptor(new BufferTextSourceContainer(), new CSVSourceBufferInstance { HasHeader = true }, "A,B\n x ,y\n");
            Run(TidyRules(), source, CsvTarget("buffer.csv"));

            Assert.Equal("A,B\r\nX,Y", File.ReadAllText(PathOf("buffer.csv")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void StageTableBufferIsReadAsSource()
        {
            // The table is built in memory: add the column, create a row, set the cell through the
            // column object, then add the row to the table.
            var table = new StageTable();
            var column = table.Columns.Add("Word");
            var row = table.CreateRow();
            row[column] = "hello world";
            table.Rows.Add(row);
            var source = new BufferSourceDescriptor(new BufferTableSourceContainer { BufferTable = table }, new BufferSourceInstance());
            Run(TidyRules(), source, CsvTarget("table.csv"));

            Assert.Equal("Word\r\nHello World", File.ReadAllText(PathOf("table.csv")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void TokenFilesAreReadAndWritten()
        {
            // One token set serves both reader and writer: records in angle brackets, one per
            // line, fields in single quotes separated by '|'. Only the line endings are expected
            // to change, to CRLF.
            var tokens = new TokenSet { RecordOpen = "<", RecordClose = ">", RecordSeparateNewLine = true, FieldSeparate = "|", FieldOpen = "'", FieldClose = "'" };
            File.WriteAllText(PathOf("in.tok"), "<'Name'|'Town'>\n<'ann lee'|'york'>\n<'tom'|'hull'>\n");
            var source = new TokenSourceDescriptor(new DirectorySourceContainer { Location = _dir }, new TokenSourceInstance { Tokens = tokens, HasHeader = true }, string.Empty, "in.tok");
            var target = new TokenTargetDescriptor(new DirectoryTargetContainer { DirectoryPath = _dir }, new TokenTargetInstanceDescriptor { Tokens = tokens }, PathOf("out.tok"));

            var tracker = Run(TidyRules(), source, target);

            Assert.Equal(2, tracker.RowCount);
            Assert.Equal("<'Name'|'Town'>\r\n<'Ann Lee'|'York'>\r\n<'Tom'|'Hull'>", File.ReadAllText(PathOf("out.tok")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void SplitOutputWritesOneFilePerGroup()
        {
            var rules = TidyRules();
            var rows = rules.RowSelectors.OfType<RuleSelectionRow_All>().First();
            // Blocks of two rows per group: for rows a, b and c, group one holds A and B and group
            // two holds C, giving out-0001.csv and out-0002.csv, each with the header.
            rows.GroupBlockSize = 2;
            rows.SetGroupName = true;
            var profile = new CSVTargetInstanceDescriptor { SplitFile = true, SplitRowSelectorID = rows.ID };

            Run(rules, CsvFile("in.csv", "N\na\nb\nc\n"), CsvTarget("out.csv", profile));

            Assert.Equal("N\r\nA\r\nB", File.ReadAllText(PathOf("out-0001.csv")).TrimStart('\uFEFF'));
            Assert.Equal("N\r\nC", File.ReadAllText(PathOf("out-0002.csv")).TrimStart('\uFEFF'));
            // With splitting on, the unsuffixed target file is not written for numbered groups.
            Assert.False(File.Exists(PathOf("out.csv")));

            // A group name of null stands for the ungrouped output, the file without a suffix.
            var filled = new RuleSelectionRow_Empty { ColumnSelectorID = rules.ColumnSelectors[0].ID, SetGroupName = true, GroupFilledName = null };
            // The rules still carry the block grouping set above, but the split now keys on this
            // new selector's ID.
            rules.RowSelectors.Add(filled);
            // in.csv is overwritten with two data rows, and the whole output is expected in
            // out.csv itself.
            var ungrouped = Run(rules, CsvFile("in.csv", "N\na\nb\n"), CsvTarget("out.csv", new CSVTargetInstanceDescriptor { SplitFile = true, SplitRowSelectorID = filled.ID }));
            Assert.True(ungrouped.IsSucessful(), ungrouped.Message);
            Assert.Equal("N\r\nA\r\nB", File.ReadAllText(PathOf("out.csv")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void SplitOnHeaderSelectorOrOnDeletedRowsStillCompletes()
        {
            var rules = TidyRules();
            var header = rules.RowSelectors.OfType<RuleSelectionRow_Header>().First();
            var all = rules.RowSelectors.OfType<RuleSelectionRow_All>().First();
            header.SetGroupName = true;
            // Splitting on the header selector is expected to produce the plain h.csv, with no
            // numbered file.
            var byHeader = Run(rules, CsvFile("in.csv", "N\na\n"), CsvTarget("h.csv", new CSVTargetInstanceDescriptor { SplitFile = true, SplitRowSelectorID = header.ID }));
            Assert.True(byHeader.IsSucessful(), byHeader.Message);
            Assert.Equal("N\r\nA", File.ReadAllText(PathOf("h.csv")).TrimStart('\uFEFF'));

            // The header selector still has SetGroupName set from the first half, since the same
            // rules object is reused.
            all.SetGroupName = true;
            var delete = new RuleOperationRow_Delete();
            rules.RowOperators.Add(delete);
            delete.SelectorID = all.ID;
            var deleted = Run(rules, CsvFile("in.csv", "N\na\n"), CsvTarget("d.csv", new CSVTargetInstanceDescriptor { SplitFile = true, SplitRowSelectorID = all.ID }));
            Assert.True(deleted.IsSucessful());
            // The only data row is deleted, yet the expected RowCount is 1, so the count follows
            // rows read rather than rows written.
            Assert.Equal(1, deleted.RowCount);
        }

        [Fact]
        public void JobLogFileIsWritten()
        {
            // Two jobs at once, whose logs have one file name in two folders, each write their own.
            var manager = new JobExecuteManager(true);
            manager.StartProcessing(new[] { TidyRules() });
            // 5000 data rows of " a "; each log must report exactly that count.
            var input = "N\n" + string.Concat(Enumerable.Repeat(" a \n", 5000));
            var trackers = new[] { "logA", "logB" }.Select(folder =>
            {
                var target = CsvTarget(folder + ".csv");
                // Each log goes to job.log in its own subfolder, which does not exist yet;
                // CreateDirectory in the profile lets the logger make it.
                target.Logger = new FileLoggerDescriptor(PathOf(Path.Combine(folder, "job.log"))) { Profile = new FileLoggerInstanceDescriptor { CreateDirectory = true } };
                return manager.QueueCleanTask(CsvFile(folder + ".in.csv", input), target);
            }).ToList();
            // Waits on every tracker, then polls the manager as Run does before stopping it.
            trackers.ForEach(tracker => tracker.WaitComplete(20000));
            for (int wait = 0; manager.IsActive() && wait < 200; wait++)
                System.Threading.Thread.Sleep(10);
            manager.StopProcessing();

            foreach (var folder in new[] { "logA", "logB" })
            {
                var log = File.ReadAllText(PathOf(Path.Combine(folder, "job.log")));
                // The log must name the full path of that job's own target, which shows neither
                // job wrote into the other's log.
                Assert.Contains("Processing '" + PathOf(folder + ".csv") + "'", log);
                Assert.Contains("5000 rows processed", log);
            }
        }

        [Fact]
        public void EmptyInputFileCompletesWithNoRows()
        {
            // The file has no header and no rows, and the job must still succeed with a count of
            // zero.
            var tracker = Run(TidyRules(), CsvFile("empty.csv", ""), CsvTarget("out.csv"));

            Assert.True(tracker.IsSucessful(), tracker.Message);
            Assert.Equal(0, tracker.RowCount);
        }

        [Fact]
        public void StopRightAfterWaitKeepsTheFinishedResult()
        {
            // As the example calls them; the task may still be finishing when the stop comes.
            for (int run = 0; run < 20; run++)
            {
                var manager = new JobExecuteManager(true);
                manager.StartProcessing(new[] { TidyRules() });
                var tracker = manager.QueueCleanTask(CsvFile("in.csv", "N\na\n"), CsvTarget("out.csv"));
                tracker.WaitComplete(20000);
                manager.StopProcessing();

                Assert.Equal(ActionState.Status.Complete, tracker.Status);
                Assert.IsType<ResultDataClean>(tracker.Result);
            }
        }

        /// <summary>A table source whose second fetch waits for the test, and which fails a fetch once it is closed, as a closed reader does.</summary>
        private sealed class PausingSource : ISourceDescriptor, ISource
        {
            /// <summary>
            /// The wrapped descriptor supplies the identity properties and the real source.
            /// </summary>
            private readonly ISourceDescriptor _inner;
            /// <summary>
            /// Set only by CreateSource; ValueBag, OpenSchema, FetchRow and Close all dereference
            /// it, so CreateSource must run first.
            /// </summary>
            private ISource _source;
            /// <summary>
            /// Counts calls to FetchRow so that only the second one pauses.
            /// </summary>
            private int _fetches;
            /// <summary>
            /// Volatile so a Close from the stopping thread is seen by a fetch that resumes
            /// afterwards.
            /// </summary>
            private volatile bool _closed;

            public PausingSource(ISourceDescriptor inner) => _inner = inner;

            public System.Threading.ManualResetEventSlim Fetching { get; } = new();
            public System.Threading.ManualResetEventSlim Resume { get; } = new();
            public ISourceContainerDescriptor Container => _inner.Container;
            public ISourceInstanceDescriptor Instance => _inner.Instance;
            public string Location => _inner.Location;
            public string Name => _inner.Name;
            public string FullLocation => _inner.FullLocation;
            public NameValueBagObject ValueBag => _source.ValueBag;

            public ISource CreateSource(ILogTarget logTarget)
            {
                _source = _inner.CreateSource(logTarget);
                // Returns the wrapper, not the inner source, so the job's fetch and close calls
                // pass through here.
                return this;
            }

            public StageColumnCollection OpenSchema() => _source.OpenSchema();

            public bool FetchRow(SourceData rowData)
            {
                // The first fetch runs straight through; the second signals Fetching and blocks
                // until the test sets Resume.
                if (++_fetches == 2)
                {
                    Fetching.Set();
                    Resume.Wait();
                }
                // Checked after the pause, so a Close during the wait turns the resumed fetch into
                // an ObjectDisposedException.
                if (_closed)
                    throw new ObjectDisposedException(Name);
                return _source.FetchRow(rowData);
            }

            public void Close()
            {
                _closed = true;
                _source.Close();
            }

            /// <summary>
            /// Does nothing; the wrapped source is released only through Close.
            /// </summary>
            public void Dispose() { }
        }

        [Fact]
        public void StopDuringARowFetchAbandonsWithoutAnError()
        {
            var table = new StageTable();
            var column = table.Columns.Add("Word");
            // Three rows guarantee the job reaches the pausing second fetch.
            for (int n = 0; n < 3; n++)
            {
                var row = table.CreateRow();
                row[column] = "word";
                table.Rows.Add(row);
            }
            var source = new PausingSource(new BufferSourceDescriptor(new BufferTableSourceContainer { BufferTable = table }, new BufferSourceInstance()));
            var manager = new JobExecuteManager(true);
            manager.StartProcessing(new[] { TidyRules() });
            var tracker = manager.QueueCleanTask(source, CsvTarget("out.csv"));
            // Blocks until the job sits inside its second fetch, then stops the manager while it
            // is there.
            Assert.True(source.Fetching.Wait(20000));
            manager.StopProcessing();
            // Releasing the fetch only after the stop lets it find the source closed and throw.
            source.Resume.Set();
            // Polls up to 500 times 10 ms, about five seconds, for the manager to wind down; the
            // throw must end as Abandoned, not Error, and still leave a ResultDataClean result.
            for (int wait = 0; manager.IsActive() && wait < 500; wait++)
                System.Threading.Thread.Sleep(10);

            Assert.Equal(ActionState.Status.Abandoned, tracker.Status);
            Assert.IsType<ResultDataClean>(tracker.Result);
        }

        [Fact]
        public void ConflictCheckFlagsTwoJobsOnOneOutputFile()
        {
            var check = new DescriptorConflictCheck();
            var pairs = new[]
            {
                new DescriptorPair(CsvFile("a.csv", "N\n"), CsvTarget("same.csv")),
                new DescriptorPair(CsvFile("b.csv", "N\n"), CsvTarget("same.csv")),
                new DescriptorPair(CsvFile("c.csv", "N\n"), CsvTarget("other.csv"))
            };
            // ToList enumerates the result of ProcessTasks before the assertions read each pair's
            // state.
            var states = check.ProcessTasks(pairs, pair => pair.StateConflict).ToList();

            // Two pairs share same.csv, but the count is 1, so it counts shared targets rather
            // than pairs; the pair with its own target stays Normal.
            Assert.Equal(1, check.TargetMultiSourceCount);
            Assert.Equal(ConflictState.TargetMultiSource, pairs[0].StateConflict);
            Assert.Equal(ConflictState.TargetMultiSource, pairs[1].StateConflict);
            Assert.Equal(ConflictState.Normal, pairs[2].StateConflict);
        }

        [Fact]
        public void MissingInputFileEndsInErrorResult()
        {
            // missing.csv is never written, so opening the source fails.
            var source = new CSVSourceDescriptor(new DirectorySourceContainer { Location = _dir }, new CSVSourceInstance { HasHeader = true }, string.Empty, "missing.csv");
            var tracker = Run(TidyRules(), source, CsvTarget("out.csv"));

            Assert.Equal(ActionState.Status.Error, tracker.Status);
            Assert.False(tracker.IsSucessful());
            Assert.Contains("missing.csv", tracker.Message);
            // On an errored tracker, reading Result throws DataCleanException instead of returning
            // a result.
            Assert.Throws<DataApp.Shared.Engine.AsyncOperations.JobExecution.Error.DataCleanException>(() => tracker.Result);
        }

        [Fact]
        public void FileCleanTaskReportsTheTrackerState()
        {
            var task = new FileCleanTask(CsvFile("in.csv", "N\na\n"), CsvTarget("out.csv"));
            var manager = new JobExecuteManager(true);
            manager.StartProcessing(new[] { TidyRules() });
            // The task queues itself on the manager and takes its status and message from its
            // tracker.
            task.QueueTask(manager);
            // Polls with no time limit until the manager has no active work.
            while (manager.IsActive())
                System.Threading.Thread.Sleep(20);
            manager.StopProcessing();

            Assert.Equal(ActionState.Status.Complete, task.Status);
            Assert.StartsWith("Complete at ", task.Message);
        }
    }
}
