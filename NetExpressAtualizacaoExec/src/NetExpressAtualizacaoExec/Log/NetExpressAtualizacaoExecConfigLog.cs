using System;
using System.Xml;

namespace NetExpressAtualizacaoExec.Log
{
    public class NetExpressAtualizacaoExecConfigLog
    {
        private static string endFileConfigLog;//endereco do arquivo de configuração do log
        private static string levelLog;
        private static string endLog;

        public NetExpressAtualizacaoExecConfigLog()
        {
        }
        /// <summary>
        /// inicia o arquivo de configuração do log a aprtir do xml
        /// </summary>
        /// <param name="end">recebe a local do arquivo do aplicativo</param>
        public NetExpressAtualizacaoExecConfigLog(string end)
        {
            endFileConfigLog = end + "config.xml";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                try
                {
                    doc.Load(endFileConfigLog);       
                }catch(Exception)
                {
                    doc.LoadXml("<config> <global-log-level>DEBUG</global-log-level> <save-log-local>APP_ROOT\\NetExpressAtualizacaoExec.log</save-log-local> </config>");
                }
                levelLog = doc.SelectSingleNode("//global-log-level")?.InnerText ?? "DEBUG";
                endLog = doc.SelectSingleNode("//save-log-local")?.InnerText ?? "APP_ROOT\\NetExpressAtualizacaoExec.log";
            }
            catch
            {
            }
            endLog = end + endLog;
        }
        /// <summary>
        /// retorna o level do log, que esta no arquivo
        /// </summary>
        /// <returns>level do log</returns>
        public static string getLogLevel(){return levelLog;}
        /// <summary>
        /// retorna o local que esta o arquivo
        /// </summary>
        /// <returns>local do arquivo</returns>
        public static   string getEndLog() { return endLog; }
        /// <summary>
        /// muda o level do log na memoria e no arquivo
        /// </summary>
        /// <param name="level">o level de log</param>
        public void AtualizaLogLevel(string level)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(endFileConfigLog);
            doc.SelectSingleNode("//global-log-level").InnerText = level;
            doc.Save(endFileConfigLog);
        }
    }
}
