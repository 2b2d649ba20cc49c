/*
 * Lets callers treat a zip archive as a plain text stream holding one entry. Open keeps the real
 * file stream aside and hands out a MemoryStream as FileStream; in read mode the first archive
 * entry is unpacked into it and rewound. In write mode the caller fills the memory stream, and
 * Close packs its whole content into a single entry named after the file with the entry extension.
 * Close then puts the file stream back so the base class closes the file.
 */
using GARTENO.Model.Interfaces.Serialization;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace GARTENO.Model.Serialization.Wrappers
{
    internal class ZipWrapper : FileWrapper
    {
        private Stream      ZippedStream    { get; set; }
        private string      DefaultEntryName{ get; set; }

        public ZipWrapper(string filenameWithPath, string entryExtension = ".txt") : base(filenameWithPath)
        {
            // For example, "cfg.garteno" with the default extension gives the entry name "cfg.txt".
            DefaultEntryName = Path.GetFileNameWithoutExtension(filenameWithPath) + entryExtension;
        }

        public override bool Open(FileOpenMode fileMode = FileOpenMode.Read)
        {
            if (base.Open(fileMode) == false) { return false; }

            // From here FileStream means the in-memory text; the file itself is reached only
            // through ZippedStream.
            ZippedStream = base.FileStream;
            FileStream = new MemoryStream();
            if (base.FileMode == FileOpenMode.Read)
            {
                OpenAndExtractZipFile();
            }
            return true;
        }

        public override void Close()
        {
            try
            {
                if (base.FileMode == FileOpenMode.Write)
                {
                    CreateAndSaveZipFile();
                }
            }
            finally
            {
                // Done in finally so the file is closed even when packing the zip throws;
                // restoring the field makes base.Close act on the file, not the memory stream.
                base.FileStream = ZippedStream;
                ZippedStream = null;

                base.Close();
            }
        }

        private void OpenAndExtractZipFile()
        {
            // write the unzipped content of the file into the base.FileStream
            Stream target = base.FileStream;
            try
            {
                using (ZipArchive archive = new ZipArchive(ZippedStream, ZipArchiveMode.Read, leaveOpen: true))
                {
                    // Only the first entry is unpacked; an empty archive leaves the memory stream
                    // empty, and read errors are swallowed here.
                    string entryToUnzip = archive.Entries.FirstOrDefault()?.Name;
                    if (entryToUnzip == null) { return; }

                    using (Stream source = archive.GetEntry(entryToUnzip).Open())
                    {
                        source.CopyTo(target);
                    }
                }
            }
            catch (Exception)
            { }
            finally
            { // reset seek position
                target.Seek(0, SeekOrigin.Begin);
            }
        }

        private void CreateAndSaveZipFile()
        {
            // write the data from the base.FileStream into the zippedStream container
            Stream source = base.FileStream;
            string innerFilename = DefaultEntryName;
            using (ZipArchive archive = new ZipArchive(ZippedStream, ZipArchiveMode.Create, leaveOpen: true))
            {
                using (Stream target = archive.CreateEntry(innerFilename).Open())
                {
                    // make sure we start at the beginning of the memory... The caller wants to save the complete memory content.
                    source.Seek(0, SeekOrigin.Begin);
                    source.CopyTo(target);
                }
            }
        }
    }
}
