/*
 * Wraps a failure while writing buffered log lines, naming the file path.
 */
using System;

namespace DarkLogger
{
    public class LogSaveException : Exception
    {
        public LogSaveException(string filePath, Exception innerException) : base($"Cannot save log to file at path {filePath}", innerException)
        {
        }
    }
}
