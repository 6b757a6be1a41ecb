using System;
using System.IO;

namespace Algo.Security
{
    /// <summary>
    /// Kinds of study file the runtime loads, named by their extension.
    /// </summary>
    public enum FileType
    {
        Unknown,
        dll,
        cs,
        jsx,
    }

    public interface ISecurity
    {
        FileType GetFileType(string fileName);
    }

    public class Security : ISecurity
    {
        public FileType GetFileType(string fileName)
        {
            FileType type;
            string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToLowerInvariant();
            return Enum.TryParse(extension, out type) ? type : FileType.Unknown;
        }
    }
}
