using System;
using System.IO;
using LorneDex;
using LorneDex.Util;
using LorneDex.appends;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("ConfigLog")]
    public class LorneDexTests
    {
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lornedex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void LoggerOnAFolderWritesAtOrAboveTheConfiguredLevel()
        {
            string folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "ConfigLog.xml"),
                "<ConfigLog><LogLevel>WARN</LogLevel><EndLog>\\Logs\\app.log</EndLog></ConfigLog>");

            Logger logger = new Logger(folder);
            LogInfo info = new LogInfo(logger, "Classe1") { Funcao = "Funcao1" };
            info.log("aviso", LogLevel.WARN);
            info.log("falha", LogLevel.ERROR);
            info.log("informa", LogLevel.INFO);
            info.log("depura", LogLevel.DEBUG);

            string[] lines = File.ReadAllLines(Path.Combine(folder, "Logs", "app.log"));
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" - Classe: [Classe1] - Função: [Funcao1] - aviso", lines[0]);
            Assert.EndsWith(" - Classe: [Classe1] - Função: [Funcao1] - falha", lines[1]);

            // An entry without a class makes every write throw; the call still returns.
            Logger debug = new Logger(new FileAppender(Path.Combine(folder, "debug.log")), LogLevel.DEBUG);
            new LogInfo(debug, (string)null).log("sem classe", LogLevel.ERROR);
        }

        [Fact]
        public void WithoutConfigLogItFallsBackToInfoUnderTheFolder()
        {
            string folder = NewFolder();
            Logger logger = new Logger(folder);

            Assert.Equal(LogLevel.INFO, logger.GetLogLevel());
            Assert.Equal(folder + "\\Logs\\log.log", ConfigLog.getEndLog());
            Assert.True(File.Exists(Path.Combine(folder, "Logs", "log.log")));
        }

        [Fact]
        public void FileAppenderMovesAFileFromAnEarlierDayToItsDatedName()
        {
            string folder = NewFolder();
            string file = Path.Combine(folder, "old.log");
            File.WriteAllText(file, "ontem" + Environment.NewLine);
            DateTime yesterday = DateTime.Now.AddDays(-1);
            File.SetLastWriteTime(file, yesterday);

            FileAppender appender = new FileAppender(file);
            Assert.True(appender.Append("hoje"));

            string dated = Path.Combine(folder, "old" + yesterday.ToString("yyyyMMdd") + ".log");
            Assert.Equal("ontem", File.ReadAllText(dated).Trim());
            Assert.Equal("hoje", File.ReadAllText(file).Trim());
        }

        [Fact]
        public void AtualizaLogLevelRewritesTheLevelInTheFile()
        {
            string folder = NewFolder();
            string xml = Path.Combine(folder, "ConfigLog.xml");
            File.WriteAllText(xml, "<ConfigLog><LogLevel>INFO</LogLevel><EndLog>\\log.log</EndLog></ConfigLog>");

            new ConfigLog(folder).AtualizaLogLevel("ERROR");

            Assert.Contains("<LogLevel>ERROR</LogLevel>", File.ReadAllText(xml));
            Assert.Equal(LogLevel.ERROR, new Logger(folder).GetLogLevel());
        }
    }
}
