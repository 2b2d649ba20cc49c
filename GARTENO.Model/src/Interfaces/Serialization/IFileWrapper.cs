/*
 * Wraps a named file and its stream. Open reports success as a bool and opens for reading unless
 * another mode is given.
 */
using System.IO;
using GARTENO.Model.Serialization;

namespace GARTENO.Model.Interfaces.Serialization {
    internal interface IFileWrapper {
        string FileName { get; }
        Stream FileStream { get; }

        bool Open(FileOpenMode fileMode = FileOpenMode.Read);
        void Close();
    }
}
