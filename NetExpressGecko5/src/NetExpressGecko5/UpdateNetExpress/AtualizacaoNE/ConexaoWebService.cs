namespace NetExpressGecko5.UpdateNetExpress.AtualizacaoNE
{
    using NetExpressCommonUtils.Constantes;
    using NetExpressGecko5.AtualizadorNetExpress;

    class ConexaoWebService
    {
        /// <summary>
        /// The update service's answer for this version: the version itself when there is no
        /// update, else the update JSON. Failures to reach the service throw.
        /// </summary>
        public string ProcessoAtualizarNetExpress()
        {
            AtualizadorNetExpressWSClient cliente = new AtualizadorNetExpressWSClient("AtualizadorNetExpressWS");
            try
            {
                return cliente.infoAtualizacaoNE(NetExpressConstantesVersion.VERSAO_APLICACAO);
            }
            finally
            {
                cliente.Abort();
            }
        }
    }
}
