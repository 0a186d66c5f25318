namespace FileListGenerator
{
    internal class Program
    {
        /// <summary>
        /// Builds an Info and runs its full list-generation sequence.
        /// </summary>
        private static void Main()
        {
            var info = new Info();
            info.MakeFileListXML();
        }
    }
}
