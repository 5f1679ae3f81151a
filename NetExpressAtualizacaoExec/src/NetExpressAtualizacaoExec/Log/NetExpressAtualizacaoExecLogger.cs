/*
 * A lazily created singleton logger whose level and log file come from
 * NetExpressAtualizacaoExecConfigLog, loaded from the executable's directory. Constructing that
 * class fills the static fields that getLogLevel and getEndLog return, so it must be constructed
 * before those getters are read.
 */
using System;
using LorneDex.appends;
using LorneDex;
using System.Reflection;
using System.IO;

namespace NetExpressAtualizacaoExec.Log
{
    public class NetExpressAtualizacaoExecLogger : Logger
    {
        private static NetExpressAtualizacaoExecLogger _instance;

        private NetExpressAtualizacaoExecLogger(String dataPath)
        {
            // Existing appenders are cleared so that only the file appender added in SetConfigs
            // receives entries.
            this.ClearAppenders();

            SetConfigs(dataPath);


        }

        private void SetConfigs(string dataPath)
        {
            new NetExpressAtualizacaoExecConfigLog(dataPath);
            this.SetLevel(NetExpressAtualizacaoExecConfigLog.getLogLevel());
            LorneDex.appends.FileAppender app = new LorneDex.appends.FileAppender(NetExpressAtualizacaoExecConfigLog.getEndLog());
            this.AddAppender(app);
        }

        public static NetExpressAtualizacaoExecLogger Instance
        {
            get
            {
                if (_instance == null)
                {
                    // CodeBase is a file URI, so the "file:" prefix is stripped to leave a plain
                    // directory path.
                    string current = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    current = current.Replace(@"file:\","").Replace("file:", "");

                    _instance = new NetExpressAtualizacaoExecLogger(current);
                }
                return _instance;
            }

        }
    }
}
