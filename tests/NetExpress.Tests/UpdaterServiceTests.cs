using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetExpressUpdaterServerMessage;
using NetExpressUpdaterUtil.Comm;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Comm.Data.Events;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("Servico")]
    public class UpdaterServiceTests
    {
        /// <summary>
        /// Runs one installation through the client, as the updater window does, and gives the
        /// statuses it raised, up to the final one.
        /// </summary>
        static List<FeedbackObj> Instalar(InstallerData data, Action<ProgramStatusEventArgs> aoPerguntar = null)
        {
            var statuses = new List<FeedbackObj>();
            var fim = new ManualResetEvent(false);
            StatusChangedEventHandler aoMudar = (s, e) =>
            {
                lock (statuses) statuses.Add(e.Feedback);
                if (e.Feedback.Tipo == FeedbackObj.TipoAcao.InstalacaoCompleta || e.Feedback.Tipo == FeedbackObj.TipoAcao.Erro)
                    fim.Set();
            };
            StatusChangedEventHandler pergunta = (s, e) => aoPerguntar?.Invoke(e);
            var comm = NetExpressUpdaterComm.Instance;
            comm.StatusChanged += aoMudar;
            comm.QuestionWarningRequired += pergunta;
            try
            {
                comm.ExecutarInstalacao(data);
                Assert.True(fim.WaitOne(30000), "a instalação não terminou");
            }
            finally
            {
                comm.StatusChanged -= aoMudar;
                comm.QuestionWarningRequired -= pergunta;
            }
            return statuses;
        }

        [Fact]
        public void SignedPackageRunsItsInstallerWhoseStatusesReachTheClientInOrder()
        {
            using (new ServicoAtualizacao())
            {
                var statuses = Instalar(ServicoAtualizacao.Pacote("progresso"));

                var mensagens = statuses.Select(s => s.Progresso.Mensagem).ToList();
                int verificada = mensagens.IndexOf("Assinatura verificada com sucesso.");
                int metade = mensagens.IndexOf("Metade");
                Assert.True(verificada >= 0 && metade > verificada);
                Assert.Equal(50, statuses[metade].Progresso.Progresso);
                Assert.Equal(FeedbackObj.TipoAcao.InstalacaoCompleta, statuses.Last().Tipo);
                Assert.Equal(metade + 2, statuses.Count);
            }
        }

        [Fact]
        public void PackageWithAWrongSignatureEndsInError()
        {
            using (new ServicoAtualizacao())
            {
                var statuses = Instalar(ServicoAtualizacao.Pacote("progresso", assinaturaValida: false));

                Assert.Equal(FeedbackObj.TipoAcao.Erro, statuses.Last().Tipo);
                Assert.Equal("Erro ao verificar assinatura do arquivo.", statuses.Last().Erro.Texto);
                Assert.DoesNotContain(statuses, s => s.Progresso.Mensagem == "Metade");
            }
        }

        [Fact]
        public void QuestionIsRaisedAnsweredAndReadBackByTheInstaller()
        {
            using (new ServicoAtualizacao())
            {
                MensagemObj pergunta = null;
                int ping = -1, depoisDoPing = 0;
                var statuses = Instalar(ServicoAtualizacao.Pacote("pergunta"), e =>
                {
                    pergunta = e.Feedback.Mensagem;
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, Constantes.PortasServidorFeedback);
                        client.ReceiveTimeout = 5000;
                        client.GetStream().WriteByte(161);
                        ping = client.GetStream().ReadByte();
                        depoisDoPing = client.GetStream().ReadByte();
                    }
                    NetExpressUpdaterComm.Instance.EnviarRespostaMensagem(e.Feedback.Mensagem, MensagemObj.MensagemObjResult.Yes);
                });

                Assert.Equal("Continuar?", pergunta.Texto);
                Assert.Equal(RespostaFeedback.OK, ping);
                Assert.Equal(-1, depoisDoPing);
                Assert.Contains(statuses, s => s.Progresso.Mensagem == "Resposta: Yes");
                Assert.Equal(FeedbackObj.TipoAcao.InstalacaoCompleta, statuses.Last().Tipo);
            }
        }

        [Fact]
        public void EmbeddedJavaStateIsKeptByTheServiceAndFalseWhenItIsDown()
        {
            var comm = NetExpressUpdaterComm.Instance;
            var data = new AtivacaoJavaEmbarcadoData
            {
                DadosNetExpressPath = Path.Combine(Path.GetTempPath(), "java-" + Guid.NewGuid().ToString("N")),
            };
            using (new ServicoAtualizacao())
            {
                Assert.True(comm.AtivarJavaEmbarcado(data));
                Assert.True(comm.IsJavaEmbarcadoAtivado());
                Assert.True(comm.AtivarPluginJavaEmbarcado());
                Assert.False(comm.DesativarJavaEmbarcado(data));
                Assert.False(comm.IsJavaEmbarcadoAtivado());
                Assert.True(comm.AtivarJavaEmbarcado(data));
            }

            bool falhou = false;
            ProgramExecutionFailedEventHandler aoFalhar = (s, e) => falhou = true;
            comm.ProgramExecutionFailed += aoFalhar;
            comm.ExecutarInstalacao(ServicoAtualizacao.Pacote("progresso"));
            comm.ProgramExecutionFailed -= aoFalhar;
            Assert.True(falhou);
            Assert.False(comm.IsJavaEmbarcadoAtivado());
            Assert.False(comm.AtivarJavaEmbarcado(data));
        }
    }
}
