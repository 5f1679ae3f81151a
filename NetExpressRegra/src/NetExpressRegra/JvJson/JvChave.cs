/*
 * Holds one set of Java-related settings as plain properties, plus a start and end date that can
 * only be set from text. SetDataInicial and SetDataFinal first fill in a default format and
 * culture when none is set, then parse the string with DateTime.ParseExact. For custom values to
 * apply, FormatoData and CulturaData must therefore be assigned before the dates.
 */
using System.Globalization;

namespace NetExpressRegra.JvJson
{
    public class JvChave
    {
        private string version;
        private int opcoesjv;

        private bool usarRangeData;

        private bool dataExpira;
        private string formatoData;
        private string culturaData;
        private System.DateTime dataInicial;
        private System.DateTime dataFinal;

        private bool resetArquivoManual;
        private bool accessHttpPages;

        public JvChave()
        {
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public int Opcoesjv
        {
            get { return opcoesjv; }
            set { opcoesjv = value; }
        }

        public bool UsarRangeData
        {
            get { return usarRangeData; }
            set { usarRangeData = value; }
        }

        public bool DataExpira
        {
            get { return dataExpira; }
            set { dataExpira = value; }
        }

        public string FormatoData
        {
            get { return formatoData; }
            set { formatoData = value; }
        }

        public string CulturaData
        {
            get { return culturaData; }
            set { culturaData = value; }
        }

        /// <summary>
        /// Has no setter; it stays at DateTime.MinValue until SetDataInicial succeeds, and
        /// DataFinal behaves the same way with SetDataFinal.
        /// </summary>
        public System.DateTime DataInicial
        {
            get { return dataInicial; } 
        }

        public System.DateTime DataFinal
        {
            get { return dataFinal; }
        }

        /// <summary>
        /// The defaults are written into the fields themselves, so after the first date call
        /// FormatoData and CulturaData report them instead of null.
        /// </summary>
        private void verificarData()
        {
            if (string.IsNullOrEmpty(formatoData))
            {
                formatoData = "dd/MM/yyyy HH:mm:ss";
            }
            if (string.IsNullOrEmpty(culturaData))
            {
                culturaData = "pt-BR";
            }
        }
        /// <summary>
        /// ParseExact throws FormatException when the text does not match formatoData exactly, and
        /// an unknown culture name throws CultureNotFoundException. In both cases the date field
        /// keeps its previous value.
        /// </summary>
        private System.DateTime retornarDataString( string data )
        {
            return System.DateTime.ParseExact(data, formatoData, (new System.Globalization.CultureInfo(culturaData)));
        }

        public void SetDataInicial(string data )
        {
            verificarData();
            dataInicial = retornarDataString(data);
            
        }
        public void SetDataFinal( string data )
        {
            verificarData();
            dataFinal = retornarDataString(data);
        }

        public bool ResetArquivoManual
        {
            get { return resetArquivoManual; }
            set { resetArquivoManual = value; }
        }

        public bool AccessHttpPages
        {
            get { return accessHttpPages; }
            set { accessHttpPages = value; }
        }
    }
}
