/*
 * Scans the Update folder recursively, hashes each file with MD5 and serializes the entries to
 * files.xml in the working directory. MakeFileListXML fixes the order: collect paths, print the
 * banner, fill the shared FileInfo list, write the XML, then write launcher.txt with PRODIGY.exe's
 * SHA1 and cache.txt with files.xml's MD5. The cache hash has to come after WriteXML because it
 * reads the file just written. FileInfo only grows, so a second CreateFileList call appends
 * entries whose IDs restart at 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace FileListGenerator
{
    public class Info
    {
        /// <summary>
        /// Option 0 gives the file name and 1 the directory; any other value swaps backslashes for
        /// slashes, so "a\b.txt" becomes "a/b.txt" and null stays null.
        /// </summary>
        public string FileData(string path, int opt)
        {
            if (opt == 0)
            {
                return Path.GetFileName(path);
            }
            if (opt == 1)
            {
                return Path.GetDirectoryName(path);
            }
            else
                path = path?.Replace('\\', '/');
            return path;
        }

        private List<string> DirSearch()
        {
            // Paths are relative to the working directory and begin with "Update" plus a
            // separator, which CreateFileList relies on when trimming.
            return new List<string>(Directory.GetFiles("Update", "*", SearchOption.AllDirectories));
        }

        /// <summary>
        /// Copies the arrays back to back in argument order, so [1,2] and [3] give [1,2,3].
        /// </summary>
        public static byte[] Combine(params byte[][] arrays)
        {
            var ret = new byte[arrays.Sum(x => x.Length)];
            var offset = 0;
            foreach (var data in arrays)
            {
                Buffer.BlockCopy(data, 0, ret, offset, data.Length);
                offset += data.Length;
            }

            return ret;
        }

        public string createMD5FromFile(string input)
        {
            var bytes = File.ReadAllBytes(input);
            var hash = MD5.Create().ComputeHash(bytes);
            // BitConverter yields "AB-CD-…"; dropping dashes and lowercasing leaves 32 hex
            // characters.
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }

        public void CreateFileList(List<string> files)
        {
            var path = "Update";
            for (var i = 0; i < files.Count; i++)
            {
                var arq = new Arquivo();
                // IDs are 1-based and follow the order the directory search returned.
                arq.FileID = i + 1;
                arq.FileHash = createMD5FromFile(files[i]);
                // Strips "Update" and one separator, so "Update\data\x.bin" becomes "data\x.bin"
                // with separators left unchanged.
                arq.FilePath = files[i].Remove(0, path.Length + 1);

                FileInfo.Add(arq);
                Console.WriteLine("Arquivo : " + arq.FilePath + " - MD5 : " + arq.FileHash);
            }
        }

        public List<Arquivo> FileInfo = new List<Arquivo>();

        private void SetLauncherSHA1()
        {
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                var f = File.OpenRead("PRODIGY.exe");
                var hash = BitConverter.ToString(sha1.ComputeHash(f)).ToLower().Replace("-", string.Empty);
                f.Close();
                File.Create("launcher.txt").Dispose();
                using (var outputFile = new StreamWriter("launcher.txt"))
                {
                    outputFile.Write(hash);
                }
            }

            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("Gravando o SHA1 do Launcher em launcher.txt");
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        }

        private void SetCacheMD5()
        {
            var bytes = File.ReadAllBytes("files.xml");
            var hash = MD5.Create().ComputeHash(bytes);
            var md5 = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
            File.Create("cache.txt").Dispose();
            using (var outputFile = new StreamWriter("cache.txt"))
            {
                outputFile.Write(md5);
            }

            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("Gravando o MD5 do Cache em cache.txt");
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        }

        public void WriteXML()
        {
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("Gravando a lista ded arquivos em files.xml");
            // Matches only a launcher.dll directly under Update, and runs after IDs are assigned,
            // so removing it leaves a gap in the numbering.
            FileInfo.RemoveAll(x => x.FilePath == "launcher.dll");
            File.Create("files.xml").Dispose();
            using (var outputFile = new StreamWriter("files.xml"))
            {
                var ser = new XmlSerializer(typeof(List<Arquivo>));
                ser.Serialize(outputFile, FileInfo);
            }
        }

        private static void HeaderText()
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("PPP    RRR     OO    DDD     I    GG    Y   Y ");
            Console.WriteLine("P  P   R  R   O  O   D  D    I   G       Y Y  ");
            Console.WriteLine("PPP    RRR    O  O   D  D    I   G GG     Y   ");
            Console.WriteLine("P      R  R   O  O   D  D    I   G  G     Y   ");
            Console.WriteLine("P      R  R    OO    DDD     I    GG      Y   ");
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.ResetColor();
        }

        public void MakeFileListXML()
        {
            var filesPath = DirSearch();
            HeaderText();
            CreateFileList(filesPath);
            WriteXML();
            SetLauncherSHA1();
            // Hashes the files.xml written by WriteXML, so it must run after it.
            SetCacheMD5();
            Console.WriteLine("FINALIZADO!");
        }
    }
}
