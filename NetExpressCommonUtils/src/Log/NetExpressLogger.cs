using LorneDex;
using NetExpressCommonUtils.Constantes;

namespace NetExpressCommonUtils.Log
{
    /// <summary>
    /// The browser's logger, built on APPLICATION_USED_FOLDER, so ConfigLog.xml there sets its
    /// level and file.
    /// </summary>
    public class NetExpressLogger
    {
        private static NetExpressLogger instance;

        private NetExpressLogger()
        {
            Logger = new Logger(NetExpressConstantes.APPLICATION_USED_FOLDER);
        }

        public Logger Logger { get; private set; }

        public static NetExpressLogger getInstance()
        {
            if (instance == null)
                instance = new NetExpressLogger();
            return instance;
        }
    }

    public class NetExpressLogInfo : LogInfo
    {
        public NetExpressLogInfo(Logger logger)
            : base(logger, string.Empty)
        {
        }

        public NetExpressLogInfo(Logger logger, string classe)
            : base(logger, classe)
        {
        }
    }
}
