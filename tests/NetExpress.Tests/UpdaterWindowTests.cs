using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using NetExpressAtualizacaoExec.Log;
using NetExpressUpdaterUtil.Log;
using NetExpressUpdaterUtil.Utils;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("Servico")]
    public class UpdaterWindowTests
    {
        /// <summary>
        /// Where the window's logger writes: "APP_ROOT\NetExpressAtualizacaoExec.log" after the
        /// program's folder.
        /// </summary>
        internal static readonly string LogJanela = ServicoAtualizacao.Pasta.TrimEnd('/') + "APP_ROOT/NetExpressAtualizacaoExec.log";

        /// <summary>
        /// Runs the window as the browser starts it and gives its log once it has ended itself.
        /// </summary>
        static string Executar(string argumentos)
        {
            File.Delete(LogJanela);
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ServicoAtualizacao.Pasta, "NetExpressAtualizacaoExec.exe") + "\" " + argumentos)
            {
                UseShellExecute = false,
            };
            using (var processo = Process.Start(info))
            {
                Assert.True(processo.WaitForExit(60000), "a janela não terminou");
            }
            return File.ReadAllText(LogJanela);
        }

        [Fact]
        public void InstallerDataFileRunsTheInstallationAndEndsWithSuccess()
        {
            using (new ServicoAtualizacao())
            {
                var data = ServicoAtualizacao.Pacote("progresso");
                string arquivo = Path.Combine(Path.GetDirectoryName(data.Caminho), "instalacao.dat");
                File.WriteAllBytes(arquivo, Util.ObjectToByteArray(data));

                string log = Executar("\"" + arquivo + "\"");

                Assert.Single(log.Split('\n'), linha => linha.Contains("Procedimento finalizado com suces"));
                Assert.Contains("Função: [OnSuccess] - Procedimento finalizado com suces", log);
                Assert.False(File.Exists(arquivo));
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(data.Caminho), "NetExpress.TestInstaller.exe")));
            }
            // A data file reads back the updater's own types only.
            Assert.Throws<SerializationException>(() => Util.ByteArrayToObject(Util.ObjectToByteArray(new ArrayList())));
        }

        [Fact]
        public void LocalPathModeRunsASignedPackage()
        {
            using (new ServicoAtualizacao())
            {
                var data = ServicoAtualizacao.Pacote(null);

                string log = Executar("-InstallMode local_path \"" + data.Caminho + "\"");

                Assert.Contains("Função: [OnSuccess] - Procedimento finalizado com suces", log);
            }
        }

        [Fact]
        public void QueueWriterDrainsTheQueueIntoTheLogAndDatesAnOldFile()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "gravador-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            File.WriteAllText(pasta + "config.xml",
                "<config><global-log-level>DEBUG</global-log-level><save-log-local>exec.log</save-log-local></config>");
            new NetExpressAtualizacaoExecConfigLog(pasta);
            DateTime ontem = DateTime.Now.AddDays(-1);
            File.WriteAllText(pasta + "exec.log", "ontem" + Environment.NewLine);
            File.SetLastWriteTime(pasta + "exec.log", ontem);
            NetExpressLogQueue.Instance.Add("linha 1");
            NetExpressLogQueue.Instance.Add("linha 2");

            NetExpressAtualizacaoExecLogQueueGravador.Instance.Play();
            for (int i = 0; i < 50 && !NetExpressLogQueue.Instance.IsEmpty; i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
            NetExpressAtualizacaoExecLogQueueGravador.Instance.Stop();

            Assert.Equal(new[] { "linha 1", "linha 2" }, File.ReadAllLines(pasta + "exec.log"));
            Assert.Equal("ontem", File.ReadAllText(pasta + "exec" + ontem.ToString("yyyy-MM-dd") + ".log").Trim());
        }
    }
}
