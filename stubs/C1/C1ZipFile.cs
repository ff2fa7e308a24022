// Stand-in for ComponentOne's C1.C1Zip.C1ZipFile: the entries of a zip file, read through
// System.IO.Compression. The file is opened only while the list or an entry is read, so it
// stays free between reads.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipFile
    {
        public C1ZipFile(string fileName)
        {
            List<C1ZipEntry> entries = new List<C1ZipEntry>();
            using (ZipArchive archive = new ZipArchive(File.OpenRead(fileName), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    entries.Add(new C1ZipEntry(fileName, entry.FullName));
                }
            }
            Entries = new ReadOnlyCollection<C1ZipEntry>(entries);
        }

        public ReadOnlyCollection<C1ZipEntry> Entries { get; private set; }
    }

    /// <summary>Stand-in for ComponentOne's C1.C1Zip.C1ZipEntry: one entry of a C1ZipFile.</summary>
    public class C1ZipEntry
    {
        private readonly string zipFileName;

        internal C1ZipEntry(string zipFileName, string fileName)
        {
            this.zipFileName = zipFileName;
            FileName = fileName;
        }

        /// <summary>The entry's name inside the zip file, with its folder path.</summary>
        public string FileName { get; private set; }

        /// <summary>Returns the entry's uncompressed bytes in a stream of their own.</summary>
        public Stream OpenReader()
        {
            MemoryStream content = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(File.OpenRead(zipFileName), ZipArchiveMode.Read))
            using (Stream entry = archive.GetEntry(FileName).Open())
            {
                entry.CopyTo(content);
            }
            content.Position = 0;
            return content;
        }
    }
}
