/*
 * Finds two signed files (the whitelist and the JVCHAVE key), checks their signatures, stages them
 * in the application folder and parses them into the static fields of JavaInfo. Each file is
 * looked for first in the temp folder, then the application folder, then the install folder. A
 * file found in temp is moved, and one found in the install folder is copied.
 * iniciarProcessamentoParaJavaEmbarcado must run before habilitarJvEmbarcado, because the latter
 * decides from JavaInfo.jvChave and from which files remain in the application folder. The
 * decision ends in a call to the updater that turns the plugin on or off, and in
 * JavaInfo.podeLigarJavaEmbarcado.
 */
using Bootstrap;
using NetExpressCommonUtils.Log;
using NetExpressRegra.Java;
using NetExpressRegra.JvJson;
using NetExpressRegra.ValoresEstaticos;
using NetExpressUpdaterUtil.Comm;
using System;
using System.IO;

namespace NetExpressRegra
{
    public class JavaEmbarcado
    {
        /// <summary>
        /// Starts true and is cleared by any load failure. habilitarJvEmbarcado overwrites it in
        /// most branches, but keeps this earlier value when Opcoesjv matches none of its checked
        /// options.
        /// </summary>
        private bool javaEmbarcado = true;

        public JavaEmbarcado()
        {
        }

        /// <summary>
        /// Returns only the code from reading the key: 0 on success, 1 if no validly signed key
        /// file was found, 2 if it could not be parsed. A whitelist failure is recorded only by
        /// clearing javaEmbarcado and does not change the return value.
        /// </summary>
        public int iniciarProcessamentoParaJavaEmbarcado()
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado()";
            logger.log("Iniciando a ativação do java personalizado do Net Express - JAVA EMBARCADO ");
            logger.log("Processando os arquivos do JAVAEMBARCADO no lado do CLIENTE ");

            // The whitelist is read first so that its result can clear javaEmbarcado before
            // idResult is reused for the key.
            int idResult = lerWhiteList();
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - leitura do crossover concluída");
            if (idResult != 0)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - shouldStartJava != 0");
                javaEmbarcado = false;
            }

            logger.log("iniciarProcessamentoParaJavaEmbarcado() - verificando se existe o arquivo CROSSOVER");
            if (idResult != 0)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - idResult = falso");
                javaEmbarcado = false;
            }

            logger.log("iniciarProcessamentoParaJavaEmbarcado() - verificando se existe os arquivos; CROSSOVER e JVCHAVE");
            // idResult is overwritten here, so from this point on only the key's outcome is
            // reported.
            idResult = lerJvChave();
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - leitura do jvChave concluída");
            if (idResult != 0)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - jvChaveNotNull = falso");
                javaEmbarcado = false;
            }

            logger.log("iniciarProcessamentoParaJavaEmbarcado() - encerrando processamento para ativação do java personalizado.");
            return idResult;
        }

        /// <summary>
        /// Checks the file's signature against the certificate found at the configured certificate
        /// path and returns the validator's verdict.
        /// </summary>
        private bool checkSignatureFromFile(String filePath)
        {
            var pathWithCertificate = NetExpressCommonUtils.Constantes.NetExpressConstantes.PATH_WITH_CERTIFICATE_VALIDA;
            var validacaoAssinatura = new ValidacaoAssinatura();
            return validacaoAssinatura.validarAssinaturaArquivo(pathWithCertificate, filePath);
        }

        /// <summary>
        /// Returns 0 once the named file has a valid signature and sits in the application folder,
        /// otherwise 1. The conditions short-circuit: the application folder is tried only if temp
        /// fails, and the install folder only if both fail.
        /// </summary>
        private int lidarComSignedFile(String infoFileName)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.lidarComSignedFile()";
            logger.log("Iniciando ativação do java embarcado. Método: lidarComSignedFile");
            if (!processoPastaTemp(infoFileName))
            {

                if (!processoPastaAppdata(infoFileName) && !processoPastaInstalacao(infoFileName))
                {
                    return 1;
                }
            }
            logger.log("NetExpressJvJson.lidarComSignedFile() - terminando");
            return 0;
        }

        /// <summary>
        /// Takes a bare file name. It succeeds only if the temp copy exists, is validly signed and
        /// is then moved into the application folder.
        /// </summary>
        public bool processoPastaTemp(String onlyFileName)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.processoPastaTemp()";
            logger.log("Iniciando Operação para Pasta Temp");
            logger.log("Arquivo: " + onlyFileName);
            var tempPath = NetExpressCommonUtils.Utils.getTempPath();
            logger.log("Temp path; " + tempPath);
            var fileDominioOrigem = Path.Combine(tempPath, onlyFileName);
            logger.log("FileDominio; " + fileDominioOrigem);

            // The signature is checked before anything is moved, so an unsigned or tampered file
            // is never staged.
            if (processoPadrao(fileDominioOrigem))
            {
                // canMove is true here, so the temp file is consumed, and a later run will not
                // find it again in temp.
                if (!moverParaAppdataNetExpress(fileDominioOrigem, onlyFileName, true))
                {
                    logger.log("Falha em moverParaAppdataNetExpress");
                    return false;
                }
            }
            else
            {
                logger.log("Falha em processoPadrao");
                return false;
            }
            logger.log("NetExpressJvJson.processoPastaTemp() terminado.");
            return true;
        }

        /// <summary>
        /// Stages a verified file as APPLICATION_USED_FOLDER plus fileName. The result is judged
        /// only by whether the destination exists afterwards.
        /// </summary>
        public bool moverParaAppdataNetExpress(String fileDominioOrigem, String fileName, bool canMove)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.moverParaAppdataNetExpress()";
            logger.log("Montando caminho Appdata");
            logger.log("NetExpressJvJson.fileDominioOrigem: " + fileDominioOrigem);
            var appdataPastaNetExpress = NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER;
            logger.log("NetExpressJvJson.appdataPastaNetExpress carregado");
            var fileDestino = Path.Combine(appdataPastaNetExpress, fileName);
            logger.log("NetExpressJvJson.fileDestino/appdataDestinoName: " + fileDestino);
            // Any existing copy is deleted first, because neither File.Move nor the two-argument
            // File.Copy overwrites an existing destination.
            if (File.Exists(fileDestino))
            {
                logger.log("Já existe o arquivo assinado! Deletando");
                File.Delete(fileDestino);
            }
            logger.log("Movendo para pasta de assinados");
            // If the source is missing, nothing is copied. Since the old destination was already
            // deleted, the check below then returns false.
            if (File.Exists(fileDominioOrigem))
            {
                if (canMove)
                {
                    logger.log("Mover arquivo para a pasta de assinados");
                    File.Move(fileDominioOrigem, fileDestino);
                }
                else
                {
                    logger.log("Copiar arquivo para a pasta de assinados");
                    File.Copy(fileDominioOrigem, fileDestino);
                }
            }

            // This succeeds when either the move or the copy produced the destination file.
            if (!File.Exists(fileDestino))
            {
                logger.log("Arquivo no AppData não foi criado");
                return false;
            }
            logger.log("NetExpressJvJson.moverParaAppdataNetExpress() terminado.");
            return true;
        }

        
        /// <summary>
        /// Verifica se o arquivo assinado está na pasta do AppData e se a assinatura é válida.
        /// </summary>
        /// <param name="onlyFileName"></param>
        /// <returns></returns>
        public bool processoPastaAppdata(String onlyFileName)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.processoPastaAppdata()";
            logger.log("Iniciando Operação para Pasta Appdata");
            logger.log("Real file: " + onlyFileName);
            var appdataPastaNetExpress = NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER;
            logger.log("Appdata folder carregado");
            var fileDominioDestino = Path.Combine(appdataPastaNetExpress, onlyFileName);
            logger.log("FileDominioDestino: " + fileDominioDestino);
            
            return processoPadrao(fileDominioDestino);
        }

        /// <summary>
        /// Works like processoPastaTemp but looks in the application's startup folder, and copies
        /// the file instead of moving it, so the install copy stays in place for later runs.
        /// </summary>
        public bool processoPastaInstalacao(String onlyFileName)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.processoPastaInstalacao()";
            logger.log("Iniciando Operação para Pasta de Instalação");
            //If on folder install exists a jvfile, then adds in appdata
            logger.log("Trying to add file on folder install");
            // The folder the application was started from is used as the install folder.
            var localFileArvorePath = NetExpressCommonUtils.Utils.getPathStartupApplication();
            logger.log("Local path carregado");
            var fileDominioOrigem = Path.Combine(localFileArvorePath, onlyFileName);
            logger.log("FileDominio; " + fileDominioOrigem);
            if (processoPadrao(fileDominioOrigem))
            {
                if (!moverParaAppdataNetExpress(fileDominioOrigem, onlyFileName, false))
                {
                    logger.log("Falha em moverParaAppdataNetExpress");
                    return false;
                }
            }
            else
            {
                logger.log("Falha em processoPadrao");
                return false;
            }
            logger.log("NetExpressJvJson.processoPastaInstalacao() terminado.");
            return true;
        }


        /// <summary>
        /// Returns true only for a file that exists and passes checkSignatureFromFile. The three
        /// folder routines share it as their common gate.
        /// </summary>
        public bool processoPadrao(String file)
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.processoPadrao()";
            logger.log("Iniciando Operação Padrão");
            logger.log("File path; " + file);

            if (!File.Exists(file))
            {
                logger.log("Arquivo não existe, encerrando");
                return false;
            }
            logger.log("Arquivo existe! Continuando");
            // The existence check above keeps a missing file from reaching the signature
            // validator.
            if (!this.checkSignatureFromFile(file))
            {
                logger.log("file.checkSignatureFromFile() = falso");
                return false;
            }
            logger.log("Assinatura esta correta, prosseguindo com as operações");
            return true;
        }

        /// <summary>
        /// Stages the JVCHAVE file, parses it into JavaInfo.jvChave and applies its settings. It
        /// returns 0 on success, the 1 from lidarComSignedFile when no signed file was found, or 2
        /// when the reader returns null.
        /// </summary>
        private int lerJvChave()
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.lerJvChave()";
            logger.log("Realizando operações de leitura do arquivo JVCHAVE");
            int idResult = this.lidarComSignedFile(StaticValues.JVCHAVE_NAME);
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - jvChaveNotNull = " + idResult.ToString());
            if (idResult != 0)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - operations in jvFile java embarcado, fail.");
                return idResult;
            }
            // The file is read from the application folder, because lidarComSignedFile has just
            // ensured a verified copy is there.
            var jvFile = Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.JVCHAVE_NAME);
            logger.log("jvFile montado");
            // This is stored before the null check, so a failed parse leaves JavaInfo.jvChave
            // null, and habilitarJvEmbarcado then disables the custom Java.
            JavaInfo.jvChave = new JvChaveReader().ReadJvChave(jvFile);
            if (JavaInfo.jvChave == null)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - JVCHAVE Returned Null");
                return 2;
            }
            // The key's AccessHttpPages setting is applied globally as soon as the key is parsed,
            // whatever else the key contains.
            UseHttpNavigationPage.IsUseHttp = JavaInfo.jvChave.AccessHttpPages;
            //RESET DOS ARQUIVOS
            if (JavaInfo.jvChave.ResetArquivoManual)
            {
                // Both staged files are deleted after their contents were loaded into memory. A
                // later run must then find them again in temp or the install folder, and
                // habilitarJvEmbarcado no longer sees them in the application folder.
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - reset manual dos arquivos solicitado");
                if (File.Exists(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.WLIST_NAME)))
                {
                    logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - file crossover found, deleting!");
                    File.Delete(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.WLIST_NAME));
                }
                if (File.Exists(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.JVCHAVE_NAME)))
                {
                    logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - file jvchave found, deleting!");
                    File.Delete(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.JVCHAVE_NAME));
                }
            }

            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - terminando o job de reset");
            return 0;
        }

        /// <summary>
        /// Stages the whitelist file and parses it twice from the same path, once as a URL list and
        /// once as JvInfos. It returns 0, the 1 from lidarComSignedFile, or 2 when the URL list is
        /// null.
        /// </summary>
        private int lerWhiteList()
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.lerWhiteList()";
            logger.log("Lendo arquivo crossover para as padronizações do Java Embarcado");
            int idResult = this.lidarComSignedFile(StaticValues.WLIST_NAME);
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - shouldStartJava 1 = " + idResult.ToString());
            if (idResult != 0)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - operations in wlist java embarcado, fail.");
                return idResult;
            }
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - ativando a leitura e busca das normas de conexão do java embarcado");
            var wList = Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.WLIST_NAME);
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - wList configurado");
            // Both readers take the same staged file, so one signed file supplies both
            // JavaInfo.WHITE_URLS and JavaInfo.jvInfosJson.
            JavaInfo.WHITE_URLS = new JvWhitelistReader().ReadWhitelist(wList);
            JavaInfo.jvInfosJson = new JvInfosReader().ReadJvInfos(wList);
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - lendo crossover");
            // Only the URL list decides failure. A null jvInfosJson still lets this method return
            // 0.
            if (JavaInfo.WHITE_URLS == null)
            {
                logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - CROSSOVER Returned Null");
                return 2;
            }
            logger.log("NetExpressJvJson.iniciarProcessamentoParaJavaEmbarcado() - terminando operação crossover");
            return 0;
        }

        /// <summary>
        /// Decides whether the embedded Java is turned on. When jvChave is present, the first
        /// matching rule wins: the whitelist file in the application folder disables it; otherwise
        /// the JVCHAVE file there enables it; otherwise Opcoesjv decides. Example: if the key is
        /// loaded, the reset deleted both files and Opcoesjv equals LIGADO, the result is enabled.
        /// </summary>
        public bool habilitarJvEmbarcado()
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger);
            logger.Funcao = "NetExpressJvJson.habilitarJvEmbarcado()";
            logger.log("Processando opções de habilitação e escolha do JAVA Customizado ");

            // JavaInfo.jvChave is set only by lerJvChave. If iniciarProcessamentoParaJavaEmbarcado
            // has not run, or the key failed to parse, the else branch below disables the custom
            // Java.
            if (JavaInfo.jvChave != null)
            {
                //Checar se tem o config manual, primazia total! no appdata
                if (File.Exists(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.WLIST_NAME)))
                {
                    // The file checked here is the same whitelist file that lerWhiteList stages.
                    // It is still present whenever the whitelist loaded and no reset was
                    // requested.
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - manual disabling file has found, deleting, disable file wlist");
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - disable java custom (Manual Config 1)");
                    this.javaEmbarcado = false;
                    UsoJava.disableCustomJava();
                }
                else if (File.Exists(Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, StaticValues.JVCHAVE_NAME)))
                {
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - operations disabling, JVCHAVE Found");
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - enable java custom (Manual Config 2)");
                    this.javaEmbarcado = true;
                    UsoJava.openCustomJava();
                }
                else if (JavaInfo.jvChave.Opcoesjv == (int)PropriedadeChaveEnum.LIGADO)
                {
                    // The custom Java is opened before the flag is set. The updater call below
                    // follows from the flag.
                    UsoJava.openCustomJava();
                    this.javaEmbarcado = true;
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - enable java custom (Opcoesjv => 1)");
                }
                else if (JavaInfo.jvChave.Opcoesjv == (int)PropriedadeChaveEnum.EXCECAO)
                {
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - desabilitar java custom (Opcoesjv => 3)");
                    // For EXCECAO the outcome depends on JvAnalize: the custom Java is enabled
                    // only when checkJavaVersionInClient returns true, and otherwise it is just
                    // flagged off.
                    JvAnalize jvAnalize = new JvAnalize();
                    if (jvAnalize.checkJavaVersionInClient())
                    {
                        logger.log("NetExpressJvJson.habilitarJvEmbarcado() - desabilitar java custom (Opcoesjv => 3) - Verificada existência do JRE na máquina. Ligar o java embarcado.");
                        UsoJava.openCustomJava();
                        this.javaEmbarcado = true;
                    }
                    else
                    {
                        logger.log("NetExpressJvJson.habilitarJvEmbarcado() - desabilitar java custom (Opcoesjv => 3) - Verificada ausência do JRE na máquina.");
                        this.javaEmbarcado = false;

                    }
                }
                else if (JavaInfo.jvChave.Opcoesjv == (int)PropriedadeChaveEnum.DESLIGADO)
                {
                    logger.log("NetExpressJvJson.habilitarJvEmbarcado() - desabilitar java custom (Opcoesjv => 2)");
                    // With DESLIGADO only the flag is cleared and UsoJava is not called. The
                    // updater call below still deactivates the plugin.
                    this.javaEmbarcado = false;
                }
            }
            else
            {
                // Without a parsed key, the custom Java is always disabled, whatever files exist
                // on disk.
                logger.log("NetExpressJvJson.habilitarJvEmbarcado() - jvchave está NULO");
                UsoJava.disableCustomJava();
                this.javaEmbarcado = false;
            }
            // The final flag both tells the updater to activate or deactivate the plugin and
            // mirrors itself into the shared JavaInfo.podeLigarJavaEmbarcado.
            if (this.javaEmbarcado)
            {
                NetExpressUpdaterComm.Instance.AtivarPluginJavaEmbarcado();
                JavaInfo.podeLigarJavaEmbarcado = true;
                logger.log("NetExpressJvJson.habilitarJvEmbarcado() - java customizado ativado!");
            }
            else
            {
                NetExpressUpdaterComm.Instance.DesativarPluginJavaEmbarcado();
                JavaInfo.podeLigarJavaEmbarcado = false;
                logger.log("NetExpressJvJson.habilitarJvEmbarcado() - java customizado desativado!");
            }
            logger.log("NetExpressJvJson.habilitarJvEmbarcado() - terminado operacao de habilitar o java embarcado");
            // The shared static value is returned, so callers and other readers of JavaInfo see
            // the same decision.
            return JavaInfo.podeLigarJavaEmbarcado;
        }
    }
}
