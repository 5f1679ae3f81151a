using System;
using LorneDex;

namespace NetExpressUpdaterUtil.Log
{
    /// <summary>
    /// The updater service's logger, built on the program's folder (ConfigLog.xml there sets it).
    /// </summary>
    public static class NetExpressUpdaterLogger
    {
        private static Logger instance;

        public static Logger Instance
        {
            get
            {
                if (instance == null)
                    instance = new Logger(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
                return instance;
            }
        }
    }
}
