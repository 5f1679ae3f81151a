namespace NetExpressGecko5.NetExpressOBB
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Wrapped response message; the single body member maps to the service's return element.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced), MessageContract(WrapperName="ProcessarResponse", WrapperNamespace="http://webservice.provider.example/", IsWrapped=true)]
    public class ProcessarResponse
    {
        [MessageBodyMember(Namespace="http://webservice.provider.example/", Order=0), XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string @return;

        public ProcessarResponse()
        {
        }

        /// <summary>
        /// Escaped with @ because return is a C# keyword; the element name on the wire is still
        /// return.
        /// </summary>
        public ProcessarResponse(string @return)
        {
            this.@return = @return;
        }
    }
}
