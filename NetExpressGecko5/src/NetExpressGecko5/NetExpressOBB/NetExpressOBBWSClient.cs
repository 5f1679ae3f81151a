namespace NetExpressGecko5.NetExpressOBB
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// WCF proxy for the processing service, with one operation exposed in wrapped and unwrapped
    /// forms.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class NetExpressOBBWSClient : ClientBase<NetExpressOBBWS>, NetExpressOBBWS
    {
        public NetExpressOBBWSClient()
        {
        }

        public NetExpressOBBWSClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public NetExpressOBBWSClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public NetExpressOBBWSClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public NetExpressOBBWSClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ProcessarResponse NetExpressOBBWS.Processar(Processar request)
        {
            return base.Channel.Processar(request);
        }

        /// <summary>
        /// Wraps the data object in a request, sends it, and returns only the string result.
        /// </summary>
        public string Processar(obbDataObj obbData)
        {
            Processar request = new Processar();
            request.obbData = obbData;
            // The interface cast routes to the explicit member; calling Processar directly here
            // would hit this overload again.
            ProcessarResponse retVal = ((NetExpressOBBWS)(this)).Processar(request);
            return retVal.@return;
        }
    }
}
