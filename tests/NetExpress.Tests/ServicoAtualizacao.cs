using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NetExpressUpdaterUtil.Comm.Data;
using Xunit;

// The tests share fixed ports and process-wide state (LorneDex's ConfigLog, JavaInfo, the engine's
// preferences, PATH), so none runs in parallel with another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetExpress.Tests
{
    /// <summary>
    /// The updater service as its Main runs it, in a child process; disposing ends its input, which
    /// stops it.
    /// </summary>
    public sealed class ServicoAtualizacao : IDisposable
    {
        public static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;
        private readonly Process _processo;

        public ServicoAtualizacao()
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Pasta, "NetExpressUpdaterServerMessage.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Pasta,
            };
            info.EnvironmentVariables["MONO_PATH"] = Pasta;
            _processo = Process.Start(info);
            Assert.StartsWith("Serviço de atualização", _processo.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            _processo.StandardInput.Close();
            if (!_processo.WaitForExit(10000))
                _processo.Kill();
        }

        /// <summary>
        /// A package as the service takes it: the test installer, signed with the key of the
        /// certificate that the service trusts (or another key), in a folder of its own.
        /// </summary>
        public static InstallerData Pacote(string argumentos, bool assinaturaValida = true)
        {
            string pasta = Path.Combine(Path.GetTempPath(), "pacote-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string caminho = Path.Combine(pasta, "NetExpress.TestInstaller.exe.sig");
            File.WriteAllBytes(caminho, Assinar(File.ReadAllBytes(Path.Combine(Pasta, "NetExpress.TestInstaller.exe")), assinaturaValida));
            return new InstallerData
            {
                Caminho = caminho,
                Identity = new Random().Next(),
                Tipo = InstallerData.ProgramType.Cscript,
                HasFeedbackProgress = true,
                Argumentos = argumentos,
                UpdateInfo = new UpdateInfo(),
            };
        }

        public static byte[] Assinar(byte[] conteudo, bool chaveConfiavel = true)
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                if (chaveConfiavel)
                    rsa.FromXmlString(File.ReadAllText(Path.Combine(Pasta, "Data", "updater.key.xml")));
                byte[] assinatura = Encoding.ASCII.GetBytes(Convert.ToBase64String(rsa.SignData(conteudo, "SHA256")) + "\n");
                byte[] pacote = new byte[assinatura.Length + conteudo.Length];
                assinatura.CopyTo(pacote, 0);
                conteudo.CopyTo(pacote, assinatura.Length);
                return pacote;
            }
        }
    }
}
