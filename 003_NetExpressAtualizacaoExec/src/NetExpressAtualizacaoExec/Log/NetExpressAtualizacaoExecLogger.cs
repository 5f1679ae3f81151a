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
            this.ClearAppenders();

            FSetConfigs(dataPath);


        }

        private void FSetConfigs(string dataPath)
        {
            NetExpressAtualizacaoExecConfigLog aux = new NetExpressAtualizacaoExecConfigLog(dataPath);
            this.SetLevel(NetExpressAtualizacaoExecConfigLog.getLogLevel());
        }

        public static NetExpressAtualizacaoExecLogger Instance
        {
            get
            {
                if (_instance == null)
                {
                    string current = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    current = current.Replace(@"file:\","").Replace("file:", "");

                    _instance = new NetExpressAtualizacaoExecLogger(current);

                    NetExpressAtualizacaoExecLogQueueAppender app = new NetExpressAtualizacaoExecLogQueueAppender();

                    _instance.AddAppender(app);
                }
                return _instance;
            }

        }
    }
}
