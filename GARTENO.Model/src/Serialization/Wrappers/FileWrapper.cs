using GARTENO.Model.Interfaces.Serialization;
using System;
using System.IO;

namespace GARTENO.Model.Serialization.Wrappers
{
    /// <summary>
    /// This class expects the file path to have already been verified by the caller
    /// </summary>
    internal class FileWrapper : IFileWrapper
    {
        public string FileName { get; protected set; }
        public FileOpenMode FileMode { get; protected set; }
        public Stream FileStream { get; protected set; }

        public FileWrapper(string filenameWithPath)
        {
            FileName = filenameWithPath;
        }

        /// <summary>
        /// This method is not save!
        /// Callers should verify that the file which should be opened is not already opened. The caller is also expected to close the stream.
        /// </summary>
        public virtual bool Open(FileOpenMode fileMode = FileOpenMode.Read)
        {
            // Read mode requires the file to exist; write mode creates it.
            if (string.IsNullOrEmpty(FileName)) { return false; }
            if (fileMode == FileOpenMode.Read)
            {
                if (!File.Exists(FileName)) { return false; }
            }

            try
            {
                FileMode = fileMode;
                // Write uses FileMode.Create, so an existing file is truncated.
                System.IO.FileMode modeForFileOpen = FileMode == FileOpenMode.Write ? System.IO.FileMode.Create : System.IO.FileMode.Open;
                // On success FileStream is replaced without closing an earlier stream.
                FileStream = File.Open(FileName, modeForFileOpen);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public virtual void Close()
        {
            // Calling Close twice is harmless because the stream is set to null after the first
            // close.
            if (FileStream == null) { return; }

            try
            {
                FileStream.Close();
                // Stays set if Close throws, since the exception is swallowed.
                FileStream = null;
            }
            catch (Exception)
            { }
        }
    }
}
