using System;
using System.IO;
using System.Linq;
using System.Threading;
using Fenralin.Logging;
using Xunit;

namespace Olimp.Tests
{
    [CollectionDefinition("Logging", DisableParallelization = true)]
    public class LoggingCollection { }

    [Collection("Logging")]      // Log is the process's: no other test may log into this test's folder
    public class LoggingTests
    {
        static string ReadAll(string dir) =>
            string.Concat(Directory.GetFiles(dir).Select(f => File.ReadAllText(f)));

        [Fact]
        public void LogWritesItsFileAndRotatesIt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "olimp-log-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Log.SetWorkDir(dir);
            Log.SetPathNameFile("olimp.test");
            Log.SetMAX_LOG_SIZE(300);
            Log.SetmaxFile(3);
            for (int i = 0; i < 40; i++)
            {
                Log.Add("строка журнала " + i);
                if (i % 5 == 4) Thread.Sleep(1100);
            }
            LogEx.AddException(new InvalidOperationException("сбой порта"));
            LogEx.AddInfo("порт открыт");
            Thread.Sleep(2500);

            var names = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "olimp.test.001", "olimp.test.002", "olimp.test.003" }, names);
            var text = ReadAll(dir);
            Assert.Contains("[LoggingTests.LogWritesItsFileAndRotatesIt][EXCEPTION]: сбой порта", text);
            Assert.Contains("[LoggingTests.LogWritesItsFileAndRotatesIt][INFORMATION]: порт открыт", text);
            Assert.Contains("строка журнала 39", text);
            Assert.DoesNotContain("строка журнала 0\r", text);
        }
    }
}
