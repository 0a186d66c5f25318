/*
 * Unit tests for Info: the three selectors of FileData on a path with mixed separators, and
 * Combine joining byte arrays in argument order, including an empty one.
 */
using Xunit;

namespace FileListGenerator.Tests
{
    public class InfoTests
    {
        [Fact]
        public void FileDataGivesNameDirectoryOrForwardSlashedPath()
        {
            var info = new Info();
            // A backslash then a forward slash, so selector 2 must turn only the backslash into a
            // forward slash.
            var path = @"Update\data/a.pak";

            Assert.Equal("a.pak", info.FileData(path, 0));
            Assert.Equal(@"Update\data", info.FileData(path, 1));
            Assert.Equal("Update/data/a.pak", info.FileData(path, 2));
        }

        [Fact]
        public void CombineJoinsArraysInArgumentOrder()
        {
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 },
                Info.Combine(new byte[] { 1, 2 }, new byte[0], new byte[] { 3, 4, 5 }));
        }
    }
}
