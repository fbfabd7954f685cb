/*
 * Maps a ScriptDialect choice to a newly created output dialect, one instance per call. CSV, HTML,
 * JSON and SQL_Server each get their own formatter.
 */
using DataApp.Shared.Engine.Scripting.Constant;
using DataApp.Shared.Engine.Scripting.Dialect;
using DataApp.Shared.Engine.Scripting.Interface;

namespace DataApp.Shared.Engine.Scripting.Helper
{
    public static class RuleHelper
    {
        public static IOutputDialect CreateDialect(ScriptDialect scriptDialect)
        {
            IOutputDialect retDialect;

            switch (scriptDialect)
            {
                case ScriptDialect.CSV:
                    retDialect = new DialectCSV();
                    break;

                case ScriptDialect.HTML:
                    retDialect = new DialectHTML();
                    break;

                case ScriptDialect.JSON:
                    retDialect = new DialectJSON();
                    break;

                case ScriptDialect.SQL_Server:
                    retDialect = new DialectSQLServer();
                    break;

                // Any value not listed above falls through to the default dialect, so it produces
                // unescaped output rather than an error.
                default:
                    retDialect = new DialectDefault();
                    break;
            }

            return retDialect;
        }
    }
}
