/*
 * Wraps System.IO.File calls behind IFileHelper, so callers read, write, copy and test files
 * through one interface, using UTF-8 for all text. Each method maps to a single File call with no
 * extra handling, so I/O exceptions reach the caller unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FENTATIA.DataAccess.DriverEditorEngine.Helpers
{
    /// <summary>
    /// Helper class to abstract file operations.
    /// </summary>
    internal class FileHelper : IFileHelper
    {
        /// <summary>
        /// Read the entire file as text.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string ReadFileAsText(string filePath)
        {
            return File.ReadAllText(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// Read the file as enumerable lines
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public IEnumerable<string> ReadFileAsLines(string filePath)
        {
            // ReadAllLines loads the whole file into an array at once; nothing is read lazily.
            return File.ReadAllLines(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// Write the string to file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="contents"></param>
        /// <returns></returns>
        public bool WriteFileAsText(string filePath, string contents)
        {
            File.WriteAllText(filePath, contents, Encoding.UTF8);
            // True is always returned, because a failed write throws instead of returning false.
            return true;
        }

        public bool WriteFileAsLines(string filePath, IEnumerable<string> contents)
        {
            File.WriteAllLines(filePath, contents, Encoding.UTF8);
            return true;
        }

        /// <summary>
        /// Stream-based reading of the file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public Stream OpenReadStream(string filePath)
        {
            // The caller owns the returned stream and must dispose it to release the file.
            return File.OpenRead(filePath);
        }

        public Stream OpenWriteStream(string filePath)
        {
            // File.Create truncates an existing file or creates a new one; the caller disposes the
            // stream.
            return File.Create(filePath);
        }

        /// <summary>
        /// Check if file exists
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool Exists(string filePath)
        {
            // File.Exists returns false instead of throwing for invalid paths or missing
            // permissions.
            return File.Exists(filePath);
        }

        /// <summary>
        /// Copy file to destination.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destFilePath"></param>
        /// <param name="overwriteExisting"></param>
        /// <returns>True on success</returns>
        public bool CopyFile(string sourceFilePath, string destFilePath, bool overwriteExisting = true)
        {
            // Overwriting defaults to true, so an existing destination is replaced unless the
            // caller passes false; failures throw rather than return false.
            File.Copy(sourceFilePath, destFilePath, overwriteExisting);
            return true;
        }
    }
}
