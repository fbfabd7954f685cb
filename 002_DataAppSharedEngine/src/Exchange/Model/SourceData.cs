/*
 * Holds one source row: an arbitrary source object and its cell values as strings, both null until
 * set.
 */
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class SourceData
    {
        public object Source { get; set; }
        public List<string> Cells { get; set; }

        public SourceData()
        {
            
        }
    }
}
