/*
 * Describes a file log target. The full path becomes Location and its file-name part becomes Name.
 * CreateLogger can create the parent directory first, then returns a single-sink target that
 * writes all message types with time information to that path.
 */
using System.IO;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Architecture.Logging.LogSinks;
using WelmeLio.Core.Architecture.Logging.Target;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Common;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Instance;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor
{
    public class FileLoggerDescriptor : BaseLoggerDescriptor<FileLoggerInstanceDescriptor>
    {
        public FileLoggerDescriptor(string strFileName)
            : base(Path.GetFileName(strFileName), strFileName)
        {
            
        }

        /// <inheritdoc />
        public override ILogTarget CreateLogger()
        {
            // Profile is read without a null check, so it must be assigned before CreateLogger is
            // called.
            if (Profile.CreateDirectory)
            {
                CheckDirectory();
            }

            return new TargetSinkSingle(new LogFileSinkSimple(MessageType.All, AdditionalInfo.Time, Location));
        }

        private void CheckDirectory()
        {
            string strDir = Path.GetDirectoryName(Location);
            // A bare file name such as "app.log" has an empty directory part, so nothing is
            // created and the file goes to the current directory.
            if (!string.IsNullOrEmpty(strDir))
            {
                Directory.CreateDirectory(strDir);
            }
        }
    }
}
