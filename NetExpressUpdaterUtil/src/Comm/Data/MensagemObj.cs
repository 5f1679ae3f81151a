using System;
using System.Windows.Forms;

namespace NetExpressUpdaterUtil.Comm.Data
{
    /// <summary>
    /// A question that an installer asks the user; Identidade is the installation's identity.
    /// </summary>
    [Serializable]
    public class MensagemObj
    {
        /// <summary>
        /// The values are those of DialogResult, Nulo standing for None (no answer yet).
        /// </summary>
        public enum MensagemObjResult
        {
            Nulo = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7
        }

        public int Identidade { get; set; }
        public string Titulo { get; set; }
        public string Texto { get; set; }
        public MessageBoxButtons Botoes { get; set; }
    }

    [Serializable]
    public class MensagemRespostaObj
    {
        public MensagemRespostaObj(int identidade)
        {
            Identidade = identidade;
        }

        public int Identidade { get; set; }
        public MensagemObj.MensagemObjResult ResultadoBotoes { get; set; }
    }

    [Serializable]
    public class AtivacaoJavaEmbarcadoData
    {
        public string DadosNetExpressPath { get; set; }
        public string AppDataPath { get; set; }
    }
}
