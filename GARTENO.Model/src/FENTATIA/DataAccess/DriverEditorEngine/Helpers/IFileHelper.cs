/*
 * File access operations keyed by path: whole-text and line-based reads and writes, raw read and
 * write streams, an existence check, and a copy whose overwriteExisting flag defaults to true.
 */
using System.Collections.Generic;
using System.IO;

namespace FENTATIA.DataAccess.DriverEditorEngine.Helpers
{
    public interface IFileHelper
    {
        string ReadFileAsText(string filePath);
        IEnumerable<string> ReadFileAsLines(string filePath);
        bool WriteFileAsText(string filePath, string contents);
        bool WriteFileAsLines(string filePath, IEnumerable<string> contents);
        Stream OpenReadStream(string filePath);
        Stream OpenWriteStream(string filePath);
        bool Exists(string filePath);
        bool CopyFile(string sourceFilePath, string destFilePath, bool overwriteExisting = true);
    }
}
