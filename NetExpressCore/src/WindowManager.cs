/*
 * Constructing a WindowManager is what initializes Gecko and loads all its preferences through
 * GeckoConfiguracoes. ValidaUrlHome only logs the given home URL and reports success.
 */
using Gecko;
using Gecko.Events;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.Log;
using NetExpressCore.ConfiguracaoGeckoFx;
using System;
using System.Windows.Forms;

namespace NetExpressCore
{
    public class WindowManager
    {
        public WindowManager()
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "Constructor");
            log.Funcao = "Constructor";
            log.log("Preenchendo certificado ");

            //Carrega configurações do gecko
            GeckoConfiguracoes configuracoes = new GeckoConfiguracoes();
            // The return value of carregar is ignored: it is always 0, and a failure reaches the
            // caller as an exception out of this constructor.
            configuracoes.carregar();

            log.log("Certificado preenchido, sucesso");
            log.log("Configurações do gecko carregadas");
        }

        /// <summary>
        /// Always returns true whatever urlHome holds, and gwb is never read.
        /// </summary>
        public bool ValidaUrlHome(NetExpressWebBrowserGecko gwb, String urlHome)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "Constructor");
            log.Funcao = "ValidaUrlHome";
            
            log.log("Validando url home");
            log.log("Alterações namespace nessa url " + urlHome);
            log.log("alterações namespace nessa url " + urlHome + " com sucesso");
            return true;
        }

        
    }
}
