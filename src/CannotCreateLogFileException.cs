/*
 * Wraps a log file open failure, naming the path and keeping the cause.
 */
using System;

namespace DarkLogger
{
    public class CannotCreateLogFileException : Exception
    {
        public CannotCreateLogFileException(string filePath, Exception innerException) : base($"Cannot create stream for log file at path {filePath}", innerException)
        {
        }
    }
}
