using System;

namespace DataApp.Shared.Engine.Scripting.Script.Constant
{
    /// <summary>
    /// Names of the root variables used in scripts; scripts refer to these exact strings.
    /// </summary>
    public static class VariableName
    {
        /// <summary>
        /// The physical location of the input file
        /// </summary>
        public const String ROOT_Source_Location = "SourceLocation";

        /// <summary>
        /// The physical location of the output files/folder
        /// </summary>
        public const String ROOT_Output_Location = "OutputLocation";

        /// <summary>
        /// The server name of the destination
        /// </summary>
        public const String ROOT_Output_ServerName = "ServerName";

        /// <summary>
        /// The database name of the current instance - (SQL DB or the output filename)
        /// </summary>
        public const String ROOT_Output_DatabaseName = "DatabaseName";
    }
}
