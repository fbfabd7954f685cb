/*
 * Runs jobs whose source or target lies outside the local file system. One is a blob container in
 * an Azurite service, reached through its connection string. The others are pages served over HTTP
 * by a small HttpListener on the loopback address. Each test writes input, then either runs a
 * batch job through BatchJobTests.Run with its tidy rules or reads rows through a source adaptor.
 * It compares the exact text written or rows read. Each test instance gets a temporary folder,
 * deleted with its contents on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Azure.Storage.Blobs;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using Xunit;

namespace DataAppSharedEngine.Tests.Exchange
{
    /// <summary>Sources and targets in Azure blob storage (Azurite) and on a web server (a local listener).</summary>
    public class ContainerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("containers").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>The Azurite blob service that .ci/run starts; see README.</summary>
        private static string AzuriteConnection()
        {
            var connection = Environment.GetEnvironmentVariable("AZURITE_BLOB_CONNECTION");
            // The test fails at once with a hint when the variable is unset or empty, before any
            // blob client is built from it.
            Assert.False(string.IsNullOrEmpty(connection),
                "AZURITE_BLOB_CONNECTION is not set: start Azurite and set it to its connection string (.ci/run does both).");
            return connection;
        }

        [Fact]
        public void CsvBlobIsCleanedIntoBlob()
        {
            var connection = AzuriteConnection();
            // A fresh container per run keeps runs apart. The "N" format writes the GUID as 32 hex
            // digits with no hyphens, which fits a container name.
            var containerName = "job" + Guid.NewGuid().ToString("N");
            var blobs = new BlobContainerClient(connection, containerName);
            blobs.Create();
            try
            {
                // The input has padded, doubled-space and upper-case text. The tidy rules turn it
                // into "Ann Lee" and "Tom", and capitalise the towns.
                blobs.GetBlobClient("in/people.csv").Upload(new BinaryData("Name,City\r\n  ann  lee ,york\r\nTOM,hull\r\n"));
                // The file name is looked up under DirectoryPath "in", matching the blob uploaded
                // as in/people.csv.
                var source = new CSVSourceDescriptor(
                    new AzureBlobSourceContainer { ConnectionString = connection, ContainerName = containerName, DirectoryPath = "in" },
                    new CSVSourceInstance { HasHeader = true }, string.Empty, "people.csv");
                var target = new CSVTargetDescriptor(
                    new AzureBlobTargetContainer { ConnectionString = connection, ContainerName = containerName },
                    new CSVTargetInstanceDescriptor(), "out/people.csv");

                var tracker = BatchJobTests.Run(BatchJobTests.TidyRules(), source, target);

                Assert.True(tracker.IsSucessful(), tracker.Message);
                Assert.Equal(2, tracker.RowCount);
                var written = blobs.GetBlobClient("out/people.csv").DownloadContent().Value.Content.ToString();
                // A leading byte-order mark is stripped before comparing. The expected text has no
                // line break after the last row.
                Assert.Equal("Name,City\r\nAnn Lee,York\r\nTom,Hull", written.TrimStart('\uFEFF'));
            }
            finally
            {
                // Deleting the container removes both blobs, and it runs even when an assertion
                // fails.
                blobs.Delete();
            }
        }

        /// <summary>Serves fixed replies on 127.0.0.1 at a free port until disposed.</summary>
        private sealed class LocalWebServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly Thread _thread;

            public LocalWebServer(Dictionary<string, (string ContentType, byte[] Body)> pages)
            {
                // Binding to port 0 makes the operating system choose a free port. The probe is
                // then stopped so that HttpListener can bind the same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port + "/";
                _listener.Prefixes.Add(BaseUrl);
                _listener.Start();
                _thread = new Thread(() =>
                {
                    // Close in Dispose stops the listener. The blocked GetContext then throws, and
                    // the catch ends the thread.
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); }
                        catch (Exception) { return; }
                        // Pages are matched on the URL path alone; any other path gets a 404
                        // status.
                        if (pages.TryGetValue(context.Request.Url.AbsolutePath, out var page))
                        {
                            context.Response.ContentType = page.ContentType;
                            context.Response.OutputStream.Write(page.Body, 0, page.Body.Length);
                        }
                        else
                            context.Response.StatusCode = 404;
                        // Closing the response sends it and ends the request, so the client is not
                        // left waiting for more body.
                        context.Response.Close();
                    }
                }) { IsBackground = true };
                _thread.Start();
            }

            public string BaseUrl { get; }

            public void Dispose()
            {
                _listener.Close();
                // The join waits at most five seconds. The thread is a background one, so it
                // cannot keep the process alive.
                _thread.Join(5000);
            }
        }

        [Fact]
        public void HtmlPageIsReadOverHttpInItsDeclaredCharset()
        {
            // The page declares ISO-8859-1 in a meta tag and is sent as Latin-1 bytes. é and î
            // then read back right only if that declared charset is honoured, and the output file
            // is read as Latin-1 to match.
            var html = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"></head><body>"
                + "<table><tr><th>Name</th><th>Town</th></tr><tr><td> caf\u00e9 bleu </td><td>N\u00eemes</td></tr></table></body></html>";
            using var server = new LocalWebServer(new() { ["/page.html"] = ("text/html", Encoding.Latin1.GetBytes(html)) });
            var source = new HTMLSourceDescriptor(new HTMLSourceContainer(), new HTMLSourceInstance { HasHeader = true }, string.Empty, server.BaseUrl + "page.html");
            var output = Path.Combine(_dir, "page.csv");
            var target = new CSVTargetDescriptor(new DirectoryTargetContainer { DirectoryPath = _dir }, new CSVTargetInstanceDescriptor(), output);

            var tracker = BatchJobTests.Run(BatchJobTests.TidyRules(), source, target);

            // The target keeps the page's encoding.
            Assert.True(tracker.IsSucessful(), tracker.Message);
            Assert.Equal("Name,Town\r\nCaf\u00e9 Bleu,N\u00eemes", File.ReadAllText(output, Encoding.Latin1));
        }

        [Fact]
        public void WebContainerReadsCsvThroughTheAdapter()
        {
            // The body starts with a UTF-8 byte-order mark, which must not leak into the first
            // column name "Name". The ë in Zoë checks the decoding.
            var csv = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("Name,Qty\r\nZo\u00eb,3\r\nAl,4\r\n")).ToArray();
            using var server = new LocalWebServer(new() { ["/list.csv"] = ("text/csv", csv) });

            // FetchRowText returns each row's cells in column order and null once the rows run
            // out.
            using (ISource source = new ConfigurationCSV().CreateAdaptor(null, new WebContainer(server.BaseUrl + "list.csv")).CreateSource())
            {
                Assert.Equal(new[] { "Name", "Qty" }, source.OpenSchema().Select(column => column.Name));
                Assert.Equal(new[] { "Zo\u00eb", "3" }, source.FetchRowText());
                Assert.Equal(new[] { "Al", "4" }, source.FetchRowText());
                Assert.Null(source.FetchRowText());
            }
        }
    }
}
