/*
 * One listed file's number, lowercase hex MD5 and path relative to Update.
 */
namespace FileListGenerator
{
    public class Arquivo
    {
        public int FileID { get; set; }
        public string FileHash { get; set; }
        public string FilePath { get; set; }
        public bool ToUpdate { get; set; }
    }

}
