namespace NetExpressGecko5.NetExpressOBB
{
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// The OBB service's contract; the endpoint "NetExpressOBBWS" is in App.config.
    /// </summary>
    [ServiceContract(Namespace = "http://webservice.provider.example/", ConfigurationName = "NetExpressGecko5.NetExpressOBB.NetExpressOBBWS")]
    public interface NetExpressOBBWS
    {
        [OperationContract]
        [XmlSerializerFormat]
        ProcessarResponse Processar(Processar request);
    }

    /// <summary>
    /// What the workstation tells the OBB service about itself and the server it asks for.
    /// </summary>
    [XmlType(Namespace = "http://webservice.provider.example/")]
    public class obbDataObj
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strEndSrvObb;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strPortaSrvObb;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strIpLocSol;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strMacLocSol;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strIpRequisicao;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strFlagSrvObb;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string strVersApp;
    }
}
