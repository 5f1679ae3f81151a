namespace NetExpressGecko5.NetExpressOBB
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="Processar", WrapperNamespace="http://webservice.provider.example/", IsWrapped=true)]
    public class Processar
    {
        [MessageBodyMember(Namespace="http://webservice.provider.example/", Order=0)]
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public obbDataObj obbData;

        public Processar()
        {
        }

        public Processar(obbDataObj obbData)
        {
            this.obbData = obbData;
        }
    }
}
