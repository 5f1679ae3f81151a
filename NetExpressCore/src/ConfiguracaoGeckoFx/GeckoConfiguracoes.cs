/*
 * Starts the embedded Gecko runtime and then writes its preferences: a fixed user agent, download
 * and dialog behaviour, and, when a proxy configuration exists, manual proxy settings with
 * optional credentials. carregar is the entry point and runs these steps in a fixed order, because
 * every preference write goes through the runtime that carregarLocalXulrunner initializes. All
 * methods share one log object, and each step reassigns its Funcao before logging, so entries are
 * tagged with the step that wrote them.
 */
using System;
using System.Windows.Forms;
using Gecko;
using Gecko.DOM;
using Gecko.Events;
using NetExpressCore;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.Log;
using NetExpressCommonUtils.Proxy;

namespace NetExpressCore.ConfiguracaoGeckoFx
{
    public class GeckoConfiguracoes
    {

        private NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "LogGecko");

        public GeckoConfiguracoes()
        {
            log.Funcao = "LogGecko";
            log.log("Cheguei no gecko config");
        }

        /// <summary>
        /// Runs the four setup steps in order and always returns 0; a failure in any step reaches
        /// the caller as an exception, not through the return value.
        /// </summary>
        public int carregar()
        {

            // Must come first: the GeckoPreferences writes in the later steps need the runtime
            // that Xpcom.Initialize starts.
            carregarLocalXulrunner();
           
            setUserAgent();
            
            carregarConfiguracoesBrowser();
            
            carregarConfiguracoesProxy();
            
            return 0;
        }

        /// <summary>
        /// Writes to the User branch, whose values take precedence over the Default branch used by
        /// carregarConfiguracoesBrowser.
        /// </summary>
        public void setUserAgent()
        {
            GeckoPreferences.User["general.useragent.override"] = NetExpressConstantes.USER_AGENT;
        }

        public void carregarLocalXulrunner()
        {
            log.Funcao = "carregarLocalXulrunner";
            log.log("Setando local do XulRunner");
            log.log("============================================");
            log.log("Local do XulRunner: " + Utils.getPathXulrunner());

            // Loads the runtime from the directory that Utils.getPathXulrunner returns, the same
            // path logged just above.
            Gecko.Xpcom.Initialize(Utils.getPathXulrunner());
            log.log("============================================");
        }

        /// <summary>
        /// Puts download, dialog and pop-up preferences on the Default branch, so any User-branch
        /// value for the same key overrides them. A log line follows each write except the
        /// external-protocol warning.
        /// </summary>
        public void carregarConfiguracoesBrowser()
        {
            log.Funcao = "carregarConfiguracoesBrowser";
            log.log("Carregando configurações do browser");
            log.log("============================================");

            /*##########Informações referentes as configurações dos botoes para baixar, fazer upload e o dialogo deabertura de arquivo############################*/

            //dialogo abertura de arquivo gecko
            GeckoPreferences.Default["browser.download.useDownloadDir"] = false;
            log.log("Dialogo gecko habilitado");
            /*######################################################################################################################################################*/
            
            //Baixar arquivos com gecko
            GeckoPreferences.Default["browser.download.forbid_open_with"] = true;
            log.log("Download gecko habilitado");
            /*######################################################################################################################################################*/

            //Mostrar dialogo de downloads da do gecko
            GeckoPreferences.Default["browser.download.manager.showWhenStarting"] = true;
            log.log("Dialogo de downloads do gecko configurados");
            /*######################################################################################################################################################*/

            //Mostra alerta de downloads
            GeckoPreferences.Default["browser.download.manager.showAlertOnComplete"] = true;
            log.log("Alerta de downloads Habilitado");
            /*######################################################################################################################################################*/

            //Habilita popup da extensão do arquivo enviado pelo gecko
            GeckoPreferences.Default["browser.download.manager.alertOnEXEOpen"] = true;
            log.log("Popup de extensão de arquivo gecko Habilitado");
            /*######################################################################################################################################################*/

            //Habilita o dialogo do gecko para upload
            GeckoPreferences.Default["dom.disable_open_during_load"] = 2;
            log.log("Dialogo para upload Habilitado");
            /*######################################################################################################################################################*/

            //Habilitar popup do gecko
            GeckoPreferences.Default["network.protocol-handler.warn-external.http"] = true;
            /*######################################################################################################################################################*/

            log.log("============================================");
        }


        /// <summary>
        /// Reads the shared ConfigProxy and, if there is one, puts Gecko in manual proxy mode and
        /// points HTTP, SSL and SOCKS at one server and port. Credentials are written only when
        /// haveCredentials reports them.
        /// </summary>
        public void carregarConfiguracoesProxy()
        {
            log.Funcao = "carregarConfiguracoesProxy";
            log.log("Carregando configurações do proxy");
            log.log("============================================");
            log.log("Dialogo gecko habilitado");

            ConfigProxy configProxy = ConfigProxy.getInstance();
            // A null instance means no proxy is configured: the method returns before touching any
            // proxy preference, so Gecko keeps whatever proxy mode it already had.
            if (configProxy == null)
            {
                log.log("Não há proxy configurado, prosseguindo...");
                return;
            }            
            
            if (configProxy.haveCredentials())
            {
                log.log("Habilitando configurações de autenticação do proxy");
                
                String usuario = configProxy.Dominio.Length > 0 ?
                    configProxy.Dominio + @"\" + configProxy.Usuario :
                    configProxy.Usuario;

                GeckoPreferences.User["network.proxy.authentication_username"] = usuario;
                log.log("Usuario do proxy: " + usuario);

                GeckoPreferences.User["network.proxy.authentication_password"] = configProxy.Senha;
                // Only the password's length goes to the log, not the password itself.
                log.log("Tamanho do password do proxy: " + configProxy.Senha.Length);
            }

            // The proxy's server is used with or without credentials.
            GeckoPreferences.User["network.proxy.type"] = 1;
            log.log("SSL proxy HABILITADO " + 1);

            GeckoPreferences.User["network.proxy.http"] = configProxy.Servidor;
            log.log("Servidor HTTP do proxy " + configProxy.Servidor);

            GeckoPreferences.User["network.proxy.http_port"] = configProxy.Porta;
            log.log("PORTA HTTP proxy " + configProxy.Porta);

            GeckoPreferences.User["network.proxy.ssl"] = configProxy.Servidor;
            log.log("Servidor SSL do proxy "+configProxy.Servidor);

            GeckoPreferences.User["network.proxy.ssl_port"] = configProxy.Porta;
            log.log("PORTA SSL proxy " + configProxy.Porta);

            // SOCKS reuses the same server and port, so that one endpoint receives HTTP, SSL and
            // SOCKS traffic alike.
            GeckoPreferences.User["network.proxy.socks"] = configProxy.Servidor;
            log.log("Servidor SOCKS do proxy " + configProxy.Servidor);

            GeckoPreferences.User["network.proxy.socks_port"] = configProxy.Porta;
            log.log("PORTA SOCKS proxy " + configProxy.Porta);

            log.log("============================================");
        }        
    }
}
