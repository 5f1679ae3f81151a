using System;

namespace NetExpressUpdaterUtil.Comm.Data
{
    /// <summary>
    /// One status of an installation, sent by the installer to the feedback server and read by the
    /// client. Progresso and Erro always exist; Mensagem and Programa only when the installer asks a
    /// question or asks for a program to be started.
    /// </summary>
    [Serializable]
    public class FeedbackObj
    {
        public enum TipoAcao
        {
            Nulo, ProgressoUpdate, InstalacaoIniciada, InstalacaoCompleta, ProgressoCompleto, Erro, ProgressoSalvo
        }

        [Serializable]
        public class ErroObj
        {
            public string Texto { get; set; }
        }

        [Serializable]
        public class ProgramaObj
        {
            public string Caminho { get; set; }
            public string Argumentos { get; set; }
        }

        public FeedbackObj(int identity)
        {
            Identity = identity;
        }

        public int Identity { get; set; }
        public TipoAcao Tipo { get; set; }
        public ProgressoObj Progresso { get; set; } = new ProgressoObj();
        public ErroObj Erro { get; set; } = new ErroObj();
        public MensagemObj Mensagem { get; set; }
        public ProgramaObj Programa { get; set; }
    }

    [Serializable]
    public class ProgressoObj
    {
        public ProgressoObj()
        {
        }

        public ProgressoObj(double progresso, string mensagem)
        {
            Progresso = progresso;
            Mensagem = mensagem;
        }

        public double Progresso { get; set; }
        public string Mensagem { get; set; }
    }
}
