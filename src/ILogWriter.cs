/*
 * Defines two operations that take log text and a LogType; LogWriter implements both.
 */
namespace DarkLogger
{
    public interface ILogWriter
    {
        void Write(string data, LogType logType);
        void WriteAndSave(string data, LogType logType);
    }
}
