// Stand-in for the vendor framework WelmeLio.Core (not available): the application log, and a log
// target that writes to a file sink.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Architecture.Logging.LogSinks;

namespace WelmeLio.Core.Architecture.Logging
{
    /// <summary>The application-wide log; it writes to the trace listeners.</summary>
    public static class AppLog
    {
        private sealed class TraceTarget : ILogTarget
        {
            public void Write(LogEntry entry)
                => Trace.WriteLine(string.Format("{0:u} {1} [{2}] {3}{4}", entry.Time, entry.Type, entry.Source, entry.Message,
                    entry.Exception == null ? string.Empty : ": " + entry.Exception.Message));
        }

        public static ILogTarget Output { get; set; } = new TraceTarget();
    }
}

namespace WelmeLio.Core.Architecture.Logging.LogSinks
{
    /// <summary>Where formatted log lines go.</summary>
    public interface ILogSink : IDisposable
    {
        void Write(LogEntry entry);
    }

    /// <summary>Appends one line a message to a text file: "[time] Type Source Category: message".</summary>
    public class LogFileSinkSimple : ILogSink
    {
        private readonly MessageType _types;
        private readonly AdditionalInfo _info;
        private readonly string _fileName;
        private readonly object _lock = new object();
        private StreamWriter _writer;

        public LogFileSinkSimple(MessageType types, AdditionalInfo info, string fileName)
        {
            _types = types;
            _info = info;
            _fileName = fileName;
        }

        public string FileName => _fileName;

        public void Write(LogEntry entry)
        {
            if ((entry.Type & _types) == 0)
                return;
            var line = new StringBuilder();
            if ((_info & AdditionalInfo.Time) != 0)
                line.Append(entry.Time.ToString("yyyy-MM-dd HH:mm:ss")).Append(' ');
            line.Append(entry.Type).Append(' ');
            if (!string.IsNullOrEmpty(entry.Source))
                line.Append(entry.Source).Append(' ');
            if (!string.IsNullOrEmpty(entry.Category))
                line.Append(entry.Category).Append(": ");
            line.Append(entry.Message);
            if (entry.Exception != null)
                line.Append(" - ").Append(entry.Exception.Message);
            lock (_lock)
            {
                if (_writer == null)
                    _writer = new StreamWriter(new FileStream(_fileName, FileMode.Append, FileAccess.Write, FileShare.Read), new UTF8Encoding(false));
                _writer.WriteLine(line.ToString());
                _writer.Flush();
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _writer?.Dispose();
                _writer = null;
            }
        }
    }
}

namespace WelmeLio.Core.Architecture.Logging.Target
{
    /// <summary>A log target that hands every entry to one sink; disposing it closes the sink.</summary>
    public class TargetSinkSingle : ILogTarget, IDisposable
    {
        private readonly ILogSink _sink;

        public TargetSinkSingle(ILogSink sink)
        {
            _sink = sink;
        }

        public void Write(LogEntry entry) => _sink.Write(entry);

        public void Dispose() => _sink.Dispose();
    }
}
