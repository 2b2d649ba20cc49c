/*
 * A named file with a stream; Open reports success as a bool and reads unless another mode is
 * given.
 */
using System.IO;

namespace GARTENO.Model.Interfaces
{
    using Serialization;
    
    internal interface IFileWrapper
    {
        string FileName { get; }
        Stream FileStream { get; }

        bool Open(FileOpenMode fileMode = FileOpenMode.Read);
        void Close();
    }
}
