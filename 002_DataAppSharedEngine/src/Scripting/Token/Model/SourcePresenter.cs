/*
 * Describes a source for token templates: its creation date, container and profile IDs, row
 * number, name, extension and location. It also offers LocationFlat, the location with path
 * separators collapsed. The flat form is computed once per location and cached, and changing
 * Location discards it.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    public class SourcePresenter
    {
        private readonly char[] _pathSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        private string _sourceLocation;
        private string _sourceLocationFlat;
        private Regex _pathClean;

        public DateTime DateCreated { get; set; }

        public string ContainerID { get; set; }

        public string ProfileID { get; set; }

        public long RowNumber { get; set; }

        public string Location
        {
            get { return _sourceLocation; }

            set
            {
                // Only a different value clears the cached flat form; assigning the same string
                // keeps it.
                if (!Equals(_sourceLocation, value))
                {
                    _sourceLocation = value;
                    _sourceLocationFlat = null;
                }
            }
        }

        public string LocationFlat
        {
            get
            {
                if (_sourceLocationFlat == null)
                {
                    // Location must be set before this is read, because Regex.Replace throws
                    // ArgumentNullException on null input. Each run of separators becomes one
                    // underscore, so on Windows C:\data//in reads as C:_data_in.
                    CreateCleanRegex();
                    _sourceLocationFlat = _pathClean.Replace(_sourceLocation, "_");
                }

                return _sourceLocationFlat;
            }
        }

        public string Name { get; set; }

        public string Extension { get; set; }

        private void CreateCleanRegex()
        {
            if (_pathClean == null)
            {
                // Regex.Escape keeps the backslash separator literal inside the character class,
                // and the trailing + treats a run of separators as a single match.
                string strExpression = @"[" + Regex.Escape(new string(_pathSeparators)) + @"]+";

                _pathClean = new Regex(strExpression, RegexOptions.Compiled);
            }
        }
    }
}
