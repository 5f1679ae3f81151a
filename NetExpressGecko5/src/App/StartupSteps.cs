/*
 * Runs the application's startup steps: launching an updater executable and waiting for it,
 * finding a valid domain XML file, putting a certificate in place, checking URLs against the
 * loaded domain list, and loading a stored favourite and OBB Plus settings into shared state. The
 * domain file is tried from three places in turn. Whichever copy passes validation ends up as
 * dominio.v2.xml in the application folder, which is the copy ProcessDomainXml then parses and
 * merges through ConfigRepository. ValidateUrl queries ConfigRepository for the host after its own
 * cleanup and scheme handling. Each step reports its outcome as an int or bool status rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Log;
using NetExpressCommonUtils.Entidade;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.XMLNE;
using NetExpressRegra;
using NetExpressRegra.OBBplus;
using LorneDex;

namespace App
{
    /// <summary>
    /// Runs the external updater executable on its own single-threaded-apartment thread and turns
    /// the outcome into a status code for the caller.
    /// </summary>
    class SecurityComponentInstaller
    {
            public SecurityComponentInstaller()
            {
            }
            #region Install
            /// <summary>
            /// Returns 0 once the updater has been started and waited for, and 10 otherwise; the
            /// value comes straight from RunInstall, with logging around it.
            /// </summary>
            public int InstallSecurityComponent()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessamentoInstalacaoComponente");
                log.Funcao = "IniciarInstalacaoComponenteSeguranca";
                log.log("Iniciando IniciarInstalacaoComponenteSeguranca");

                int resultadoInstalacao = RunInstall();
                log.log("Fim IniciarInstalacaoComponenteSeguranca");
                return resultadoInstalacao;
            }

            private int RunInstall()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessamentoInstalacaoComponente");
                log.Funcao = "runInstall";
                log.log("Iniciando runInstall");
                try
                {
                    bool iniciou = false;
                    // The lambda writes its result into the captured local, and that local is read
                    // only after Join, so the read sees the value set on the worker thread.
                    ThreadStart ts = new ThreadStart(() => { log.log("RI1"); iniciou = this.RunProcess(); });
                    Thread t = new Thread(ts);
                    log.log("RI2");
                    // Apartment state has to be set before Start; setting it on a thread that is
                    // already running throws.
                    t.SetApartmentState(ApartmentState.STA);
                    log.log("RI3");
                    t.Start();
                    log.log("RI4");
                    // Join blocks the calling thread until RunProcess, and with it the updater
                    // process, has finished, so InstallSecurityComponent does not return while the
                    // update is still running.
                    t.Join();
                    // iniciou stays false when RunProcess returned false after a failed start or
                    // wait.
                    if (!iniciou)
                    {
                        return 10;
                    }
                }
                catch (Exception e)
                {
                    log.log("Erro: " + e.StackTrace);
                    // Returns 10 when the thread setup itself fails; an updater that could not be
                    // started or waited for gives 10 above.
                    return 10;
                }
                log.log("Fim runInstall");
                return 0;
        }
            /// <summary>
            /// Starts the updater from the application's startup folder and blocks until it exits;
            /// true means it started and exited, without looking at its exit code.
            /// </summary>
            private bool RunProcess()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessamentoInstalacaoComponente");
                log.Funcao = "runProcess";
                log.log("Iniciando runProcess");
                // Start the child process.
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                log.log("RP1");
                p.StartInfo.FileName = System.IO.Path.Combine(Utils.getPathStartupApplication(), "NetExpressAtualizacaoExec.exe");
                log.log("RP2");
                p.StartInfo.Arguments = "\"";
                log.log("RP3");
                // With shell execution on, the process is started through the operating system
                // shell rather than created directly.
                p.StartInfo.UseShellExecute = true;
            try
            {
                log.log("RP4");
                p.Start();
                log.log("RP5");
                p.WaitForExit();
            }
            catch (Exception ex)
            {
                // Failures from Start or WaitForExit are logged and reported to the caller.
                log.log("Erro: " + ex.Message + "\n" + ex.StackTrace.ToString());
                return false;
            }
            finally
            {
                // Dispose runs on both the success and the failure path, releasing the process
                // object before the method returns.
                p.Dispose();
            }
            log.log("Fim runProcess");
            return true;
        }

        #endregion

    }
}

namespace App
{
    /// <summary>
    /// Finds a valid copy of dominio.v2.xml, keeps it in the application folder, loads its domain
    /// list, and uses that list to accept or reject URLs.
    /// </summary>
    class DomainXmlProcessor
    {
        public DomainXmlProcessor()
            {
            }
                    #region Validação do XML de domínio
            /// <summary>
            /// First of three sources: the file in the temp folder is validated and, if valid,
            /// copied over the application-folder copy. Returns false when the file is missing,
            /// fails validation or cannot be copied.
            /// </summary>
            public bool ProcessTempDomainFile()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "processoDominioTemp";
                log.log("Iniciando processoDominioTemp");

                log.log("PDT1");
                string dominioXml = "dominio.v2.xml";
                log.log("PDT2: " + dominioXml);
                string tempPath = Utils.getTempPath();
                log.log("PDT3: " + tempPath);
                string pathXmlTemp = Path.Combine(tempPath, dominioXml);
                log.log("PDL4:" + pathXmlTemp);
                if (ValidateDomainFile(pathXmlTemp))
                {
                    if (!MoveToAppData(pathXmlTemp))
                    {
                        log.log("PDL5");
                        return false;
                    }
                }
                else
                {
                    log.log("PDL6");
                    return false;
                }
                log.log("Fim processoDominioTemp");
                return true;
            }

            /// <summary>
            /// Replaces the destination with a fresh copy. A copy that fails leaves the existing
            /// file as it was and gives false, so the caller tries its next source.
            /// </summary>
            public bool MoveToAppData(string pathXmlTemp)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "moverParaAppdataNetExpress";
                log.log("Iniciando moverParaAppdataNetExpress");

                log.log("MPANE1: " + pathXmlTemp);
                string dominioXml = "dominio.v2.xml";
                string appPathNetExpress = NetExpressConstantes.APPLICATION_USED_FOLDER;
                log.log("MPANE2");
                string pathXmlDestino = Path.Combine(appPathNetExpress, dominioXml);
                log.log("MPANE3: " + pathXmlDestino);
                log.log("MPANE8");
                // The Exists check that follows only covers the copy finishing without leaving a
                // file.
                try
                {
                    // The overwrite flag lets a newer copy replace the one already in the
                    // application folder.
                    File.Copy(pathXmlTemp, pathXmlDestino, true);
                }
                catch (Exception e)
                {
                    log.log("MPANE9: " + e.Message);
                    return false;
                }
                if(!File.Exists(pathXmlDestino))
                {
                    log.log("MPANE9");
                    return false;
                }
                log.log("Fim moverParaAppdataNetExpress");
                return true;
            }

            /// <summary>
            /// Second source: the copy already in the application folder is only validated, not
            /// copied, because it already sits where ProcessDomainXml reads it.
            /// </summary>
            public bool ProcessLocalDomain()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "processoDominioLocal";
                log.log("Iniciando processoDominioLocal");

                log.log("PDL1");
                string dominioXml = "dominio.v2.xml";
                log.log("PDL2");
                string appPath = NetExpressConstantes.APPLICATION_USED_FOLDER;
                log.log("PDL3");
                string pathXmlTemp = Path.Combine(appPath, dominioXml);
                log.log("PDL4:" + pathXmlTemp);
                return ValidateDomainFile(pathXmlTemp);
            }

            /// <summary>
            /// Third source: the copy shipped in the startup folder is validated and copied to the
            /// application folder, the same steps as ProcessTempDomainFile with a different origin.
            /// </summary>
            public bool ProcessInstallDomain()
            {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "processoDominioInstalacao";
                log.log("Iniciando processoDominioInstalacao");

                log.log("PDL1");
                string dominioXml = "dominio.v2.xml";
                log.log("PDL2");
                string appPath = Utils.getPathStartupApplication();
                log.log("PDL3");
                string pathXmlTemp = Path.Combine(appPath, dominioXml);
                log.log("PDL4:" + pathXmlTemp);
                if (ValidateDomainFile(pathXmlTemp))
                {
                    if (!MoveToAppData(pathXmlTemp))
                    {
                        log.log("PDL5");
                        return false;
                    }
                }
                else
                {
                    log.log("PDL6");
                    return false;
                }
                log.log("Fim processoDominioInstalacao");
                return true;
            }

            /// <summary>
            /// A missing file fails before the validator runs; any nonzero code from
            /// ValidateDomain, whether a rejected file or an exception, also gives false.
            /// </summary>
            public bool ValidateDomainFile(string pathXmlValidacao)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "processoParaDominio";
                log.log("Iniciando processoParaDominio");

                log.log("PPD: " + pathXmlValidacao);
                if (!File.Exists(pathXmlValidacao))
                {
                    log.log("PPD2");
                    return false;
                }

                if (ValidateDomain(pathXmlValidacao) != 0)
                {
                    log.log("PPD3");
                    return false;
                }
                log.log("Fim processoParaDominio");
                return true;
            }

            /// <summary>
            /// Codes: 0 when DominioValidacao accepts the file, 1 when it rejects it, 2 when
            /// validation throws.
            /// </summary>
            private int ValidateDomain(string pathXmlValidacao)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
        			log.Funcao = "validaDominio";
        			log.log("Iniciando validaDominio");
        			try
                    {
                        DominioValidacao dv = new DominioValidacao();
                        if (!dv.validarArquivo(pathXmlValidacao))
                        {
                           log.log("A0");
                           return 1;
                        }
                    }
                    catch (Exception e)
                    {
                        log.log("Exception: " + e.StackTrace);
                        return 2;
                    }
                
                return 0;
            }

            /// <summary>
            /// Puts the certificate file at the validator's path. Nothing is copied when a file is
            /// already there; otherwise ca2.cer from the startup folder is copied in. Returns 1 if
            /// the check or the copy throws, else 0.
            /// </summary>
            public int VerifyValidatorCertificate()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "verificarCertificadoValidador";
                log.log("Iniciando verificarCertificadoValidador");
                try
                {
                    string pathValida = NetExpressConstantes.PATH_WITH_CERTIFICATE_VALIDA;
                    log.log("N:" + pathValida);
                    if (!File.Exists(pathValida))
                    {
                        log.log("P1");
                        string appPath = Utils.getPathStartupApplication();
                        log.log("P2");
                        string caFile = "ca2.cer";
                        log.log("P3");
                        string pathXmlTemp = Path.Combine(appPath, caFile);
                        log.log("P4");
                        // Copy without overwrite: if a file exists at the target by the time of
                        // the copy it throws, and that lands in the catch as code 1.
                        File.Copy(pathXmlTemp, pathValida);
                    }
                }
                catch (Exception errorStack)
                {
                    log.log("Error message: " + errorStack.Message);
                    log.log("Error: " + errorStack.StackTrace);
                    return 1;
                }
                log.log("Fim verificarCertificadoValidador");
                return 0;
            }
            #endregion

            /// <summary>
            /// Tries the three sources in order (temp, application folder, startup folder) and
            /// stops at the first that passes; 2 means none did. Whichever source succeeded, the
            /// application-folder copy is the one read afterwards.
            /// </summary>
            public int ProcessDomainXml()
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "processarDominioXML";
                log.log("Iniciando processarDominioXML");
                // Example: a missing temp file makes this false, so a valid file already in the
                // application folder is used as it is and the startup-folder copy is never
                // touched.
                if (!ProcessTempDomainFile())
                {
                    if (!ProcessLocalDomain())
                    {
                        if (!ProcessInstallDomain())
                        {
                            log.log("Não conseguiu copiar o dominio.");
                            return 2;
                        }
                    }
                }
                log.log("A1");
                string pathXmlDominioValidacao = Path.Combine(NetExpressConstantes.APPLICATION_USED_FOLDER, "dominio.v2.xml");
                log.log("Caminho: " + pathXmlDominioValidacao);
                // Reads the entries under the configuracoes element into a list of strings; a null
                // result is only logged and is still passed on to MergeDomains.
                List<string> lstDominios = new ReadXML().parseXML("configuracoes", pathXmlDominioValidacao);
                if (null == lstDominios)
                {
                    log.log("Lista nula");
                }
                log.log("A2");
                ConfigRepository dadosTemp = new ConfigRepository();
                log.log("A3");
                // The parsed domains are merged through ConfigRepository; ValidateUrl later looks
                // hosts up through the same repository type with FindDomainMatch and
                // FindDomainBySuffix.
                dadosTemp.MergeDomains(lstDominios);
                log.log("Fim processarDominioXML");
                return 0;
            }

         
            #region Valida a url
            /// <summary>
            /// Wraps the cleanup so that any exception from it returns the input unchanged instead
            /// of failing URL validation.
            /// </summary>
            private string limpaSujeiraCache(string urlConvert)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "limpaSujeiraCache";
                log.log("Iniciando limpaSujeiraCache");
                try
                {
                    log.log("LSC1: " + urlConvert);
                    return limpaSujeiraCache2(urlConvert);
                }
                catch(Exception ex)
                {
                    log.log("LSC_MS: " + ex.Message);
                    log.log("LSC_STK: " + ex.StackTrace);
                    return urlConvert;
                }
            }

            /// <summary>
            /// Only strings starting with wyciwyg, case ignored, are rewritten; every other string
            /// comes back unchanged before any splitting.
            /// </summary>
            private string limpaSujeiraCache2(string urlConvert)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "limpaSujeiraCache2";
                log.log("Iniciando limpaSujeiraCache2");

                log.log("Cache1");
                string WYCIWYG = "wyciwyg";
                log.log("Cache2");
                if(!urlConvert.ToLower().StartsWith(WYCIWYG))
                {
                    log.log("Cache3");
                    return urlConvert;
                }
                // The current level is saved and the logger is set to INFO for the rewrite; the
                // saved level is put back just before returning.
                LogLevel loglevel = NetExpressLogger.getInstance().Logger.GetLogLevel();
                NetExpressLogger.getInstance().Logger.SetLevel(LogLevel.INFO);
                log.log("X: " + ocultaValoresQuery(urlConvert));
                
                log.log("Cache4");
                string[] temp = urlConvert.Split(':');
                log.log("Cache5");
                StringBuilder st = new StringBuilder();
                log.log("Cache6");
                foreach (string z in temp)
                {
                    string x = z;
                    log.log("Cache7 LP");
                    if (z.ToLower().StartsWith(WYCIWYG))
                    {
                        log.log("Cache8");
                        x = "";
                    }
                    else if (z.ToLower().Contains("https"))
                    {
                        log.log("Cache9");
                        x = "https:";
                    }
                    else if (z.ToLower().Contains("http"))
                    {
                        log.log("Cache10");
                        x = "http:";
                    }
                    else
                    {
                        log.log("Cache11");
                        x = z;
                    }
                    log.log("Cache12: " + ocultaValoresQuery(x));
                    st.Append(x); 
                }
                string retorno = st.ToString();
                log.log("Cache13: " + ocultaValoresQuery(retorno));
                log.log("Fim limpaSujeiraCache2");
                NetExpressLogger.getInstance().Logger.SetLevel(loglevel);
                return retorno;
            }

            /// <summary>
            /// Keeps only the text before the first '=' so that query values stay out of the log:
            /// "a.example/p?id=7&amp;k=9" gives "a.example/p?id". A string with no '=' is returned
            /// whole.
            /// </summary>
            private string ocultaValoresQuery(string urlConvert)
            {
                string[] len = urlConvert.Split('=');
                if (len.Length > 1)
                    return len[0];
                return urlConvert;
            }

            /// <summary>
            /// Returns 0 to accept, 1 to reject and 2 when the page check fails. The steps run in
            /// this order: wyciwyg cleanup, blank page, scheme, parsing, the fixed portal host,
            /// exact domain match, suffix domain match, then OBBValida as the last check.
            /// </summary>
            public int ValidateUrl(string url)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "validaUrl";
                log.log("Iniciando validaUrl");
                url = limpaSujeiraCache(url);
                // The blank page itself is accepted before parsing or any domain check.
                if (url.StartsWith("about:blank"))
                {
                    log.log("VUL0 about blank: " + url);
                    return 0;
                }
                log.log("VUL1: " + ocultaValoresQuery(url));
                if (!url.StartsWith("http://"))
                {
                    if (!url.StartsWith("https://"))
                    {
                        log.log("VUL2");
                        url = "https://" + url;
                        log.log("VUL3: " + url);
                    }
                }
                log.log("VUL4");
                System.Uri uriResult;
                // Only absolute URIs go on; a string that still fails to parse after the prefix is
                // rejected with 1.
                if (!System.Uri.TryCreate(url, UriKind.Absolute, out uriResult))
                {
                    log.log("VUL5");
                    return 1;
                }
                log.log("VUL6");
                string host = uriResult.Host;
                log.log("VUL7");
                // The portal host and its subdomains pass without consulting the domain list. The
                // leading dot in the suffix means only real subdomains match, not a host that
                // merely ends with the same letters.
                if (string.Equals(host, "portal.site.example", StringComparison.OrdinalIgnoreCase)
                    || host.EndsWith(".portal.site.example", StringComparison.OrdinalIgnoreCase))
                {
                    log.log("VUL8");
                    return 0;
                }
                log.log("VUL9");
                ConfigRepository dados = new ConfigRepository();
                log.log("VUL10");
                Dominio d = dados.FindDomainMatch(host);
                log.log("VUL11");

                // A match counts only when the repository returns a domain with a positive Id; a
                // null, or an Id of zero or less, falls through.
                if (d != null && d.Id > 0)
                {
                    if (!ValidateHttpPage(url))
                    {
                        log.log("VUL11.0");
                        return 2;
                    }
                    log.log("VUL12");
                    return 0;
                }else
                {
                    
                    if (!ValidateHttpPage(url))
                    {
                        log.log("VUL11.0");
                        return 2;
                    }
                    // After an exact-match miss, the host is tried again as a suffix match. A hit
                    // with a positive Id accepts the URL; anything else falls through to
                    // OBBValida.
                    d = dados.FindDomainBySuffix(host);
                    if(d!=null)
                    {
                        if(d.Id>0)
                        {
                            return 0;
                        }
                    }
                    
                }
                // Reached when neither lookup produced a domain with a positive Id. The OBB check
                // receives the full URL, including any scheme added above.
                if (new OBBValida().validaUrlOBB(url))
                {
                    log.log("VUL14");
                    return 0;
                }
                log.log("VUL15");
                return 1;
            }

            /// <summary>
            /// Logs and returns true for any URL it is given.
            /// </summary>
            private bool ValidateHttpPage(string url)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoDominioXml");
                log.Funcao = "validaHttpPage";
                log.log("Iniciando validaHttpPage");
                log.log("fim VHP");
                return true;
            }
            #endregion   
    }
}

namespace App
{
    /// <summary>
    /// Loads the stored favourite and publishes it in BrowserState when it has a positive Id.
    /// </summary>
    class FavoriteLoader
    {
            public FavoriteLoader()
            {
            }
            #region Favorito
            /// <summary>
            /// Always returns 0; a favourite whose Id is zero or less leaves BrowserState.Favorite
            /// as it was.
            /// </summary>
            public int LoadFavorite()
            {
                ConfigRepository comp = new ConfigRepository();
                Favorito minhaFavorita = comp.LoadFavorite();
                if (minhaFavorita.Id > 0)
                {
                    BrowserState.Favorite = minhaFavorita;
                }
                return 0;
            }
            #endregion
    }
}

namespace App
{
    /// <summary>
    /// Loads the OBB Plus configuration and hands it to the SessionState singleton.
    /// </summary>
    class ObbPlusConfigLoader
    {
            public ObbPlusConfigLoader()
            {
            }
            #region OBBPLUS
            /// <summary>
            /// Always returns 0; a configuration with an Id of zero or less is not stored, so the
            /// session keeps whatever it already held.
            /// </summary>
            public int LoadObbPlusConfig()
            {
                ConfigRepository comp = new ConfigRepository();
                ConfigOBBPlus configObb = comp.LoadObbConfig();
                if (configObb.Id > 0)
                {
                    SessionState sessao = SessionState.GetInstance();
                    sessao.ConfigObbPlus = configObb;
                }
                return 0;
            }
            #endregion
    }
}
