namespace App
{
    /// <summary>
    /// Texts the browser shows.
    /// </summary>
    static class Messages
    {
        public const string Title = "NetExpress";
        public const string BlockedUrlMessage = "Endereço não permitido: ";
        public const string BlockedUrlDetail = "O acesso a este endereço foi bloqueado.";
        public const string UnsupportedProtocolMessage = "Protocolo não suportado: {0}";
        public const string BROWSER_PADRAO = "Padrão";
        public const string BROWSER_FAVORITOS = "Limitar cookies";
        public const string JAVA_JV_NAO_CONFIGURADO = "Java não configurado";
        public const string JAVA_JVER_CONFIG_INVALIDO = "Configuração do Java inválida";
        public const string JV_OPCAO_ABRIR_CONFIG_ALTERADO = "A configuração foi alterada e vale a partir da próxima abertura do NetExpress.";
    }

    class SessionState
    {
        private static SessionState instance;
        private object imgOBB;

        public static SessionState GetInstance()
        {
            if (instance == null)
                instance = new SessionState();
            return instance;
        }

        public NetExpressCommonUtils.Entidade.ConfigOBBPlus ConfigObbPlus { get; set; }

        /// <summary>
        /// The main window's OBB indicator. It is kept as object so that the class, which the
        /// start-up steps also use, loads where no WPF is present.
        /// </summary>
        public System.Windows.Controls.Image ImgOBB
        {
            get { return (System.Windows.Controls.Image)imgOBB; }
            set { imgOBB = value; }
        }
    }

    /// <summary>
    /// A message box that tells whether one of it is open.
    /// </summary>
    static class NetExpressMessageBox
    {
        public static bool IsOpen { get; private set; }

        public static System.Windows.MessageBoxResult Show(string texto, string titulo)
        {
            IsOpen = true;
            try
            {
                return System.Windows.MessageBox.Show(texto, titulo);
            }
            finally
            {
                IsOpen = false;
            }
        }
    }

    class BlockedUrlReporter
    {
        public void Report(string url)
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo log = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "BlockedUrlReporter");
            log.Funcao = "Report";
            log.log("Endereço bloqueado: " + url, LorneDex.LogLevel.WARN);
        }
    }
}
