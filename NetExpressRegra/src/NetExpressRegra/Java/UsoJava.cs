/*
 * Switches the embedded Java runtime on or off through the updater service and keeps a
 * process-wide flag of its state. Both public methods first ask the updater whether embedded Java
 * is active and overwrite the cached flag when the two disagree, so the updater's answer wins over
 * the cached value. They then act only when the state differs from the one requested, passing
 * paths under the roaming AppData folder, and store the updater's reply in JavaInfo.javaIsEnable.
 */
using NetExpressCommonUtils.Log;
using System.IO;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressCommonUtils;
using NetExpressUpdaterUtil.Comm;

namespace NetExpressRegra.Java
{
    public class UsoJava
    {
        public UsoJava()
        {
        }

        /// <summary>
        /// Cached view of whether embedded Java is on; resynced from the updater at the start of
        /// each call.
        /// </summary>
        private static bool _isJavaCustomActivated = false;

        private static bool _logCalled = false;

        public static bool openCustomJava()
        {
            NetExpressLogInfo l = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "UsoJava");
            l.Funcao = "openCustomJava";
            l.log("Open Custom JAVA called");
            _logCalled = true;           
            bool isJavaObjetoAtivado = NetExpressUpdaterComm.Instance.IsJavaEmbarcadoAtivado();
            if (_isJavaCustomActivated != isJavaObjetoAtivado)
            {
                l.log("Leitura da verificação do Java Custom com resultado diferente da leitura do arquivo«");
                _isJavaCustomActivated = isJavaObjetoAtivado;                
            }
            l.log("Open Custom JAVA - INÍCIO ");
            // Activation runs only when embedded Java is off; if it is already on, the method
            // returns false without calling the updater again.
            if (false == _isJavaCustomActivated)
            {
                l.log("Open Custom JAVA - alterações  ");
                l.log("Open Custom JAVA - CRIAÇÃO DO OBJETO DE PARÂMETRO");
                NetExpressUpdaterUtil.Comm.Data.AtivacaoJavaEmbarcadoData data = new AtivacaoJavaEmbarcadoData();
                // Alterar aqui as pastas 
                string appDataRoaming = Utils.getAppDataRoaming();
                // The data folder is a NetExpress subfolder of roaming AppData, and AppDataPath is
                // the roaming folder itself.
                data.DadosNetExpressPath = Path.Combine(appDataRoaming, @"NetExpress");
                data.AppDataPath = appDataRoaming;

                // Chamar no utilitario de Jv
                JavaInfo.javaIsEnable = NetExpressUpdaterUtil.Comm.NetExpressUpdaterComm.Instance.AtivarJavaEmbarcado(data);

                //Set Custom Java Enable
                _isJavaCustomActivated = true;

                // Log

                l.log("Open Custom JAVA - FINAL - SUCESSO");
                // The flag and the true result are set whatever AtivarJavaEmbarcado returned; that
                // reply is kept only in JavaInfo.javaIsEnable.
                return true;
            }
            l.log("Open Custom JAVA - FINAL - FALHA");
            return false;
        }

        public static bool disableCustomJava()
        {
            NetExpressLogInfo l = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "UsoJava");
            l.Funcao = "disableCustomJava";
            l.log("Disable Custom JAVA called");
            bool isJavaObjetoAtivado = NetExpressUpdaterComm.Instance.IsJavaEmbarcadoAtivado();
            if (_isJavaCustomActivated != isJavaObjetoAtivado)
            {
                l.log("Leitura da verificação do Java Custom com resultado diferente da leitura do arquivo«");
                _isJavaCustomActivated = isJavaObjetoAtivado;
            }
            l.log("Open Custom JAVA - INÍCIO ");
            // Mirror of the open path: deactivation runs only when embedded Java is on, otherwise
            // false is returned.
            if (_isJavaCustomActivated)
            {
                l.log("Disable Custom JAVA - alterações  ");
                l.log("Disable Custom JAVA - CRIAÇÃO DO OBJETO DE PARÂMETRO");
                NetExpressUpdaterUtil.Comm.Data.AtivacaoJavaEmbarcadoData data = new AtivacaoJavaEmbarcadoData();
                // Alterar aqui as pastas 
                string appDataRoaming = Utils.getAppDataRoaming();
                data.DadosNetExpressPath = Path.Combine(appDataRoaming, @"NetExpress");
                data.AppDataPath = appDataRoaming;

                // JavaInfo.javaIsEnable receives whatever DesativarJavaEmbarcado returns, while
                // the cached flag below is set to false regardless.
                JavaInfo.javaIsEnable = NetExpressUpdaterComm.Instance.DesativarJavaEmbarcado(data);
                              
                //Set Custom Java Enable
                _isJavaCustomActivated = false;

                // Log
                l.log("Disable Custom JAVA - FINAL - SUCESSO");
                return true;
            }
            l.log("Open Custom JAVA - FINAL - FALHA");
            return false;
        }                
    }
}
