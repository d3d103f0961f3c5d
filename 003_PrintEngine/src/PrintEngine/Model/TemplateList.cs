using System;
using System.Collections.Generic;
using System.IO;


namespace PrintEngine.Model
{
    /// <summary>
    /// The cache of open templates (PrintEngineRuntime.OpenTemplateList).
    /// </summary>
    public class TemplateList : List<Template>
    {
        /// <summary>
        /// Same rule as PrintEngineRuntime.GetTemplate: the first template with the same file name,
        /// folder ignored, whose recorded write time still matches the disk; otherwise null.
        /// </summary>
        public Template GetTemplate(string iFileName)
        {
            foreach (Template item in this)
            {
                if (Path.GetFileName(item.FileName) == Path.GetFileName(iFileName))
                {
                    DateTime lastModified = File.GetLastWriteTime(iFileName);
                    if (lastModified == item.LastModifiedTemplateFileTS)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}
