// Stand-in for the vendor framework WelmeLio.Core (not available): log targets and the extension
// methods that write information, warnings and errors to them.
using System;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    [Flags]
    public enum MessageType
    {
        Information = 1,
        Warning = 2,
        Error = 4,
        All = Information | Warning | Error
    }

    /// <summary>What a log line carries beside its message.</summary>
    [Flags]
    public enum AdditionalInfo
    {
        None = 0,
        Time = 1,
        Source = 2
    }
}

namespace WelmeLio.Core.Architecture.Logging
{
    /// <summary>One line of a log.</summary>
    public class LogEntry
    {
        public LogEntry(MessageType type, string message, string source, string category, Exception exception)
        {
            Time = DateTime.Now;
            Type = type;
            Message = message;
            Source = source;
            Category = category;
            Exception = exception;
        }

        public DateTime Time { get; }
        public MessageType Type { get; }
        public string Message { get; }
        public string Source { get; }
        public string Category { get; }
        public Exception Exception { get; }
    }
}

namespace WelmeLio.Core.Architecture.Logging.Interface
{
    public interface ILogTarget
    {
        void Write(LogEntry entry);
    }
}

namespace WelmeLio.Core.Architecture.Logging.Extentions
{
    public static class LogTargetExtentions
    {
        public static void WriteInformation(this ILogTarget target, string message, string source, string category)
            => target?.Write(new LogEntry(MessageType.Information, message, source, category, null));

        public static void WriteWarning(this ILogTarget target, string message, string source, string category)
            => target?.Write(new LogEntry(MessageType.Warning, message, source, category, null));

        public static void WriteError(this ILogTarget target, string message, string source, Exception exception)
            => target?.Write(new LogEntry(MessageType.Error, message, source, exception?.GetType().Name, exception));

        public static void WriteError(this ILogTarget target, string message, Exception exception)
            => WriteError(target, message, null, exception);
    }
}
