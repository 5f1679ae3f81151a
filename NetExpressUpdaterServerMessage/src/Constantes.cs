using NetExpressUpdaterUtil.Comm;

namespace NetExpressUpdaterServerMessage
{
    /// <summary>
    /// Ports of the updater service, on 127.0.0.1: installers report to the feedback server, the
    /// client (NetExpressUpdaterComm) talks to the command server.
    /// </summary>
    public static class Constantes
    {
        public const int PortasServidorFeedback = 47161;
        public const int PortaServidorComandos = NetExpressUpdaterComm.PortaServidor;
    }

    /// <summary>
    /// One-byte answers of the feedback server.
    /// </summary>
    public static class RespostaFeedback
    {
        public const byte OK = 1;
    }

    public delegate void InstaladorFinalizadoEventHandler(object sender, System.EventArgs e);
}
