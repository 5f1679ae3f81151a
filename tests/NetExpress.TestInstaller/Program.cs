using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NetExpressUpdaterServerMessage;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Utils;

namespace NetExpress.TestInstaller
{
    /// <summary>
    /// An installer for the tests, run by the updater service as "mode /feedback:N": "progresso"
    /// reports 50 % then completion; "pergunta" asks a question, waits for its answer (opcode 164)
    /// and reports it.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string modo = args[0];
            int identity = int.Parse(args.Single(a => a.StartsWith("/feedback:")).Substring(10));

            if (modo == "pergunta")
            {
                var status = new FeedbackObj(identity) { Tipo = FeedbackObj.TipoAcao.ProgressoUpdate };
                status.Mensagem = new MensagemObj { Identidade = identity, Texto = "Continuar?", Botoes = MessageBoxButtons.YesNo };
                Status(status);
                MensagemRespostaObj resposta;
                do
                {
                    Thread.Sleep(200);
                    resposta = Conversar(164, s =>
                    {
                        s.Write(BitConverter.GetBytes(identity), 0, 4);
                        return (MensagemRespostaObj)Util.ReceberObjeto(s);
                    });
                } while (resposta.ResultadoBotoes == MensagemObj.MensagemObjResult.Nulo);
                Progresso(identity, 90, "Resposta: " + resposta.ResultadoBotoes);
            }
            else
            {
                Progresso(identity, 50, "Metade");
            }
            Status(new FeedbackObj(identity) { Tipo = FeedbackObj.TipoAcao.InstalacaoCompleta });
            Status(new FeedbackObj(0) { Tipo = FeedbackObj.TipoAcao.ProgressoSalvo });
            return 0;
        }

        private static void Progresso(int identity, int progresso, string mensagem)
        {
            var status = new FeedbackObj(identity) { Tipo = FeedbackObj.TipoAcao.ProgressoUpdate };
            status.Progresso = new ProgressoObj(progresso, mensagem);
            Status(status);
        }

        private static void Status(FeedbackObj status)
        {
            Conversar(162, s => { Util.EnviarObjeto(s, status); return 0; });
        }

        private static T Conversar<T>(byte opcode, Func<Stream, T> conversa)
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Constantes.PortasServidorFeedback);
                var stream = client.GetStream();
                stream.WriteByte(opcode);
                return conversa(stream);
            }
        }
    }
}
