/*
 * Orders previews by source location, then source name, both case-insensitive under the current
 * culture; targets are not compared.
 */
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class FileCleanPreviewComparer : IComparer<FileCleanPreview>
    {
        /// <inheritdoc />
        public int Compare(FileCleanPreview x, FileCleanPreview y)
        {
            // Neither preview nor its source may be null, since both are read directly.
            int nRet = string.Compare(x.SourceLocation, y.SourceLocation, StringComparison.CurrentCultureIgnoreCase);
            if (nRet == 0)
            {
                nRet = string.Compare(x.SourceName, y.SourceName, StringComparison.CurrentCultureIgnoreCase);
            }

            return nRet;
        }
    }
}
