namespace NetExpressGecko5.AtualizadorNetExpress
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// WCF proxy for the update service; each operation has an explicit wrapped-message form and a
    /// plain form that unwraps the single return value.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class AtualizadorNetExpressWSClient : ClientBase<AtualizadorNetExpressWS>, AtualizadorNetExpressWS
    {
        public AtualizadorNetExpressWSClient()
        {
        }

        public AtualizadorNetExpressWSClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public AtualizadorNetExpressWSClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public AtualizadorNetExpressWSClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public AtualizadorNetExpressWSClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        versaoAtualNEResponse AtualizadorNetExpressWS.versaoAtualNE(versaoAtualNE request)
        {
            return base.Channel.versaoAtualNE(request);
        }

        /// <summary>
        /// Wraps the client version in a request message and returns only the response's byte
        /// payload.
        /// </summary>
        public byte[] versaoAtualNE(string versaoCliente)
        {
            versaoAtualNE request = new versaoAtualNE();
            request.versaoCliente = versaoCliente;
            // Cast to the interface so the call reaches the explicit implementation, not this
            // overload, avoiding recursion.
            versaoAtualNEResponse retVal = ((AtualizadorNetExpressWS)(this)).versaoAtualNE(request);
            return retVal.@return;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        infoAtualizacaoNEResponse AtualizadorNetExpressWS.infoAtualizacaoNE(infoAtualizacaoNE request)
        {
            return base.Channel.infoAtualizacaoNE(request);
        }

        /// <summary>
        /// Sends the client info string and returns the service's string answer unchanged.
        /// </summary>
        public string infoAtualizacaoNE(string infoClientNE)
        {
            infoAtualizacaoNE request = new infoAtualizacaoNE();
            request.infoClientNE = infoClientNE;
            infoAtualizacaoNEResponse retVal = ((AtualizadorNetExpressWS)(this)).infoAtualizacaoNE(request);
            return retVal.@return;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        retornaHashConformeVersaoResponse AtualizadorNetExpressWS.retornaHashConformeVersao(retornaHashConformeVersao request)
        {
            return base.Channel.retornaHashConformeVersao(request);
        }

        /// <summary>
        /// Asks the service for the hash matching the given client version, returned as a string.
        /// </summary>
        public string retornaHashConformeVersao(string versaoCliente)
        {
            retornaHashConformeVersao request = new retornaHashConformeVersao();
            request.versaoCliente = versaoCliente;
            retornaHashConformeVersaoResponse retVal = ((AtualizadorNetExpressWS)(this)).retornaHashConformeVersao(request);
            return retVal.@return;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        downloadZipadoResponse AtualizadorNetExpressWS.downloadZipado(downloadZipado request)
        {
            return base.Channel.downloadZipado(request);
        }

        /// <summary>
        /// Returns the zipped payload as one byte array, so the whole download is held in memory.
        /// </summary>
        public byte[] downloadZipado(string versaoClienteAtual)
        {
            downloadZipado request = new downloadZipado();
            request.versaoClienteAtual = versaoClienteAtual;
            downloadZipadoResponse retVal = ((AtualizadorNetExpressWS)(this)).downloadZipado(request);
            return retVal.@return;
        }
    }
}
