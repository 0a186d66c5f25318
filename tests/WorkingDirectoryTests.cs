/*
 * Runs Info's file-list methods inside a fresh temporary directory holding an Update/data tree,
 * which the constructor makes current and Dispose restores and then deletes. One test writes files
 * under Update plus a top-level PRODIGY.exe, calls MakeFileListXML, and checks files.xml,
 * launcher.txt and cache.txt against MD5 and SHA-1 hashes computed here. The other checks what a
 * second CreateFileList call prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Xunit;

namespace FileListGenerator.Tests
{
    // Every test that changes the working directory lives here, so none runs beside another.
    public class WorkingDirectoryTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory from
        /// before the change.
        /// </summary>
        private readonly string _previous = Directory.GetCurrentDirectory();

        public WorkingDirectoryTests()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Update", "data"));
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            // Read before restoring, because the temporary path is kept only as the current
            // directory.
            var dir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(_previous);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Lowercase hex MD5, the form compared against Info's output.
        /// </summary>
        private static string Md5(byte[] data) =>
            Convert.ToHexString(MD5.HashData(data)).ToLower();

        [Fact]
        public void MakeFileListXMLWritesListLauncherHashAndCacheHash()
        {
            var files = new Dictionary<string, string>
            {
                ["a.txt"] = "top",
                [Path.Combine("data", "b.pak")] = "nested",
                [Path.Combine("data", "launcher.dll")] = "nested launcher",
            };
            foreach (var f in files)
                File.WriteAllText(Path.Combine("Update", f.Key), f.Value);
            // Update/launcher.dll is written but left out of files, so the key assertion expects
            // it to be unlisted while data/launcher.dll is listed.
            File.WriteAllText(Path.Combine("Update", "launcher.dll"), "top launcher");
            File.WriteAllText("PRODIGY.exe", "launcher executable");

            new Info().MakeFileListXML();

            List<Arquivo> list;
            using (var reader = File.OpenRead("files.xml"))
                list = (List<Arquivo>)new XmlSerializer(typeof(List<Arquivo>)).Deserialize(reader);
            Assert.Equal(files.Keys.OrderBy(x => x), list.Select(x => x.FilePath).OrderBy(x => x));
            foreach (var arq in list)
                Assert.Equal(Md5(Encoding.UTF8.GetBytes(files[arq.FilePath])), arq.FileHash);
            // With three entries, this requires every FileID to differ; the next line bounds each
            // from 1 to 4.
            Assert.Equal(3, list.Select(x => x.FileID).Distinct().Count());
            Assert.All(list, x => Assert.InRange(x.FileID, 1, 4));
            Assert.Equal(Convert.ToHexString(SHA1.HashData(File.ReadAllBytes("PRODIGY.exe"))).ToLower(),
                File.ReadAllText("launcher.txt"));
            // cache.txt must hold the MD5 of the finished files.xml bytes.
            Assert.Equal(Md5(File.ReadAllBytes("files.xml")), File.ReadAllText("cache.txt"));
        }

        [Fact]
        public void CreateFileListPrintsEntryJustAddedOnLaterCalls()
        {
            File.WriteAllText(Path.Combine("Update", "a.txt"), "a");
            File.WriteAllText(Path.Combine("Update", "b.txt"), "b");
            var info = new Info();
            // The first call on the same instance runs before output is captured, so only the
            // second call's printing is checked.
            info.CreateFileList(new List<string> { Path.Combine("Update", "a.txt") });
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                info.CreateFileList(new List<string> { Path.Combine("Update", "b.txt") });
            }
            finally
            {
                // Restored in finally, so a throwing call cannot leave later code writing to the
                // StringWriter.
                Console.SetOut(console);
            }

            // Only b.txt is printed, named without its Update prefix, even though a.txt was added
            // earlier.
            Assert.Equal("Arquivo : b.txt - MD5 : " + Md5(Encoding.UTF8.GetBytes("b")), output.ToString().Trim());
        }
    }
}
