/*
 * Tests for LogWriter. Write buffers lines and Save puts them in the log file. The tests cover
 * appending on later saves, a new writer starting the file afresh, and WriteAndSave reaching disk
 * while the writer is still open. They also check that a path with no folder part saves nothing,
 * that a folder which cannot be created throws, and that Dispose releases the file.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace DarkLogger.Tests
{
    public class LogWriterTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own unused folder, and
        /// Save has to create the "logs" folder itself.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private string LogPath => Path.Combine(_folder, "logs", "app.log");

        /// <summary>
        /// FileShare.None fails with IOException while another handle still holds the file, so the
        /// share mode shows whether the writer has let go.
        /// </summary>
        private string ReadLog(FileShare share)
        {
            using (var reader = new StreamReader(new FileStream(LogPath, FileMode.Open, FileAccess.Read, share)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Every line ends with a newline, the last one too, so Lines("a", "b") is "a" + NewLine +
        /// "b" + NewLine.
        /// </summary>
        private static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines) + Environment.NewLine;

        [Fact]
        public void SaveWritesBufferedLinesInOrderAsUtf8WithoutBom()
        {
            var writer = new LogWriter(LogPath);
            writer.Write("first", LogType.Log);
            writer.Write("zweite: äöü €", LogType.Error);

            Assert.True(writer.Save());
            writer.Dispose();
            // Encoding.UTF8.GetBytes adds no preamble, so a byte order mark in the file would make
            // this comparison fail.
            Assert.Equal(Encoding.UTF8.GetBytes(Lines("first", "zweite: äöü €")), File.ReadAllBytes(LogPath));
        }

        [Fact]
        public void SecondSaveFollowsOnAndNewWriterStartsAfresh()
        {
            var writer = new LogWriter(LogPath);
            writer.Write("a", LogType.Log);
            writer.Save();
            writer.Write("b", LogType.Log);
            writer.Save();
            writer.Dispose();
            Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(LogPath));

            var again = new LogWriter(LogPath);
            again.Write("c", LogType.Log);
            again.Save();
            again.Dispose();
            Assert.Equal(new[] { "c" }, File.ReadAllLines(LogPath));
        }

        [Fact]
        public void WriteAndSaveIsOnDiskWhileTheWriterIsOpen()
        {
            var logWriter = new LogWriter(LogPath);
            ILogWriter writer = logWriter;
            writer.WriteAndSave("saved", LogType.Warning);
            // ReadWrite sharing is needed because the writer still has the file open here.
            Assert.Equal(Lines("saved"), ReadLog(FileShare.ReadWrite));
            logWriter.Dispose();
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("app.log")]
        public void SaveWithoutFolderPartReturnsFalse(string path)
        {
            Directory.CreateDirectory(_folder);
            // A bare relative name would resolve into _folder, so the empty check below shows that
            // no file or folder was made.
            Directory.SetCurrentDirectory(_folder);
            var writer = new LogWriter(path);
            writer.Write("line", LogType.Log);

            Assert.False(writer.Save());
            writer.Dispose();
            Assert.Empty(Directory.GetFileSystemEntries(_folder));
        }

        [Fact]
        public void FolderThatCannotBeCreatedThrows()
        {
            Directory.CreateDirectory(_folder);
            var regularFile = Path.Combine(_folder, "file");
            // A regular file stands where the log's folder should be, so the folder cannot be
            // created.
            File.WriteAllText(regularFile, "");
            var path = Path.Combine(regularFile, "app.log");
            var writer = new LogWriter(path);

            var e = Assert.Throws<LogSaveException>(() => writer.Save());
            Assert.Contains(path, e.Message);
            Assert.IsType<CannotCreateLogFileException>(e.InnerException);
            // Dispose throws the same inner exception type, so callers must guard it as well.
            Assert.Throws<CannotCreateLogFileException>(() => writer.Dispose());
        }

        [Fact]
        public void DisposeReleasesTheFile()
        {
            using (var writer = new LogWriter(LogPath))
            {
                writer.WriteAndSave("kept", LogType.Log);
                Assert.Throws<IOException>(() => ReadLog(FileShare.None));

                writer.Dispose();
                // The exclusive read succeeds now, which shows that Dispose closed the file.
                Assert.Equal(Lines("kept"), ReadLog(FileShare.None));
            }

            // The using block disposes it a second time; the lines stay.
            Assert.Equal(Lines("kept"), ReadLog(FileShare.None));
        }
    }
}
