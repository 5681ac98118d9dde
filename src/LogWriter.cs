/*
 * Buffers log lines in memory and writes them to one file on Save; WriteAndSave calls Save after
 * each Write. The FileStream property opens the stream lazily, creating the directory and
 * reopening the stream if it has been closed. When no stream can be opened, Save returns false and
 * the lines stay buffered. This happens when the path is null or empty, or has no directory part
 * such as "log.txt".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DarkLogger
{
    public class LogWriter : ILogWriter, IDisposable
    {
        private FileStream _fileStream;
        private readonly string _writerFilePath;

        private FileStream FileStream
        {
            get
            {
                // Reuses the open stream; after Dispose closes it, CanWrite is false and the next
                // access reopens it.
                if (_fileStream != null && _fileStream.CanWrite)
                {
                    return _fileStream;
                }

                try
                {
                    if (!string.IsNullOrEmpty(_writerFilePath))
                    {
                        var directory = Path.GetDirectoryName(_writerFilePath);
                        if (!string.IsNullOrEmpty(directory))
                        {
                            Directory.CreateDirectory(directory);
                            // FileMode.Create truncates any existing file, so each writer starts a
                            // fresh log; a reopen after Dispose appends to it. ReadWrite sharing lets
                            // other readers open it meanwhile.
                            _fileStream = new FileStream(_writerFilePath, _fileStream == null ? FileMode.Create : FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new CannotCreateLogFileException(_writerFilePath, e);
                }

                return _fileStream;
            }
        }

        /// <summary>
        /// Pending lines, written in insertion order, one per file line.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public LogWriter(string filepath) { _writerFilePath = filepath; }

        public void Dispose()
        {
            // Reading FileStream here opens the file if none is open yet, so disposing a writer
            // that never saved still creates or truncates the file.
            if (FileStream != null)
            {
                FileStream.Close();
            }
        }

        public void Write(string data, LogType logType) { _log.Add(data); }

        public void WriteAndSave(string data, LogType logType)
        {
            Write(data, logType);
            Save();
        }
        public bool Save()
        {
            try
            {
                if (FileStream == null)
                {
                    return false;
                }

                // leaveOpen true keeps the shared stream open after the StreamWriter is disposed,
                // and UTF8Encoding(false) writes no byte order mark.
                using (var writer = new StreamWriter(FileStream, new UTF8Encoding(false), 1024, true))
                {
                    foreach (var line in _log) { writer.WriteLine(line); }

                    writer.Flush();
                    FileStream.Flush();

                    // Cleared only after every line is flushed to the file, so a failed write
                    // keeps the buffer.
                    _log.Clear();
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure is wrapped here, including a CannotCreateLogFileException raised
                // while opening the stream.
                throw new LogSaveException(_writerFilePath, e);
            }
        }
    }
}
