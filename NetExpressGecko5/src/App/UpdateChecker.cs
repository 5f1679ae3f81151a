namespace App
{
    using System;
    using System.Threading;
    using NetExpressCommonUtils.Constantes;
    using NetExpressCommonUtils.Log;
    using NetExpressGecko5;
    using NetExpressGecko5.Mensagens;
    using NetExpressGecko5.UpdateNetExpress.AtualizacaoNE;
    using System.Windows;

    /// <summary>
    /// Checks for a newer version and, if one exists and the user agrees, shows the update window.
    /// </summary>
    class UpdateChecker
    {
        public UpdateChecker()
        {
        }

        /// <summary>
        /// Returns 0 when there is no update or the reply is not valid JSON, 1 when the service
        /// call fails, 2 when the dialog thread cannot be run, and 3 when an update was offered.
        /// </summary>
        public int RunUpdateProcess()
        {
            NetExpressLogInfo logger = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ProcessoAtualizacaoNE");
            logger.Funcao = "iniciarProcesso";
            logger.log("Iniciando iniciarProcesso");

            // N: Cria conexão web service para atualização.
            ConexaoWebService conexao = new ConexaoWebService();
            String updateResult = "";
            try
            {
                // N: Conecta no Web Service de atualização.
                updateResult = conexao.ProcessoAtualizarNetExpress();
                logger.log("J: " + updateResult);
                logger.log("Jl: " + updateResult.Length);
                logger.log("Jt: " + NetExpressConstantesVersion.VERSAO_APLICACAO.ToUpper().Trim());

                // An empty reply counts as no update.
                if (updateResult.Length > 0)
                {
                    // A reply equal to the current version, ignoring case and surrounding spaces,
                    // also means no update; any other reply is treated as update data.
                    if (updateResult.ToUpper().Trim() != NetExpressConstantesVersion.VERSAO_APLICACAO.ToUpper().Trim())
                    {
                        try
                        {
                            if (NetExpressPopupUpdate.testeJson(updateResult) == false)
                            {
                                logger.log("JSON não Parseavel");
                                return 0;
                            }
                            else
                            {
                                logger.log("JSON Parseavel");
                            }
                        }
                        catch(Exception e)
                        {
                            logger.log("ERROR: " + e.InnerException);
                            logger.log("ERROR2: " + e.Message);
                            logger.log("ERROR3: " + e.StackTrace);
                        }
                    }
                    else
                    {
                        logger.log("Sem atualização!");
                        return 0;
                    }
                }
                else
                {
                    logger.log("Sem atualização!");
                    return 0;
                }
            }
            catch (Exception ex)
            {
                int codigo = 1;
                logger.log("Codigo: " + codigo + "Erro: " + ex.StackTrace);
                return codigo;
            }

            try
            {
                // The dialog runs on its own thread because WPF windows need an STA thread.
                ThreadStart showUpdateDialog = delegate()
                {
                    logger.log("Há atualização!");
                    MessageBoxNE dialog = new MessageBoxNE(NetExpressGecko5.Constants.NetExpressConstants.TEXTO_ATUALIZACAO_NE, NetExpressGecko5.Constants.NetExpressConstants.TEXTO_BOTAO_ATUALIZAR);
                    if (dialog.ShowDialog() == true)
                    {
                        try
                        {
                            NetExpressPopupUpdate popup = new NetExpressPopupUpdate(updateResult);
                            int retorno = popup.exibirJanela();
                            if (retorno != 0)
                            {
                                logger.log("Apresentou erro. Retorno: " + retorno);
                                System.Windows.MessageBox.Show("Apresentou erro. Retorno: " + retorno);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors inside the update window are logged only; the method still
                            // returns 3.
                            int codigo = 1151;
                            logger.log("Codigo: " + codigo + "Erro: " + ex.StackTrace);
                        }
                    }
                };
                Thread thread = new Thread(showUpdateDialog);
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Join blocks the caller until the user closes the dialogs, so the result is known
                // before returning.
                thread.Join();
            }
            catch (Exception ex)
            {
                int codigo = 2;
                logger.log("Codigo: " + codigo + "Erro: " + ex.StackTrace);
                return codigo;
            }

            int codigoFinal = 3;
            logger.log("Codigo: " + codigoFinal + "há atualização.");
            return codigoFinal;
        }
    }
}
