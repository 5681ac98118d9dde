using System;

namespace DarkLogger.Example
{
    public static class Program
    {
        /// <summary>
        /// Usage: dotnet run --project example -- &lt;log file path&gt; &lt;line&gt;...
        /// </summary>
        public static int Main(string[] args)
        {
            var writer = new LogWriter(args[0]);
            try
            {
                for (var i = 1; i < args.Length; i++) { writer.Write(args[i], LogType.Log); }

                // False means nothing was saved, as for a bare file name with no folder part.
                var saved = writer.Save();
                writer.Dispose();
                Console.WriteLine($"{args[0]}: saved {saved}");
                return 0;
            }
            catch (LogSaveException e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.InnerException.Message);
                return 1;
            }
        }
    }
}
