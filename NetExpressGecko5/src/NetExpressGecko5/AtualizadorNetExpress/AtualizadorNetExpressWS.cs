namespace NetExpressGecko5.AtualizadorNetExpress
{
    using System.ServiceModel;

    /// <summary>
    /// The update service's contract; the endpoint "AtualizadorNetExpressWS" is in App.config.
    /// </summary>
    [ServiceContract(Namespace = "http://webservice.bravetix.com.br/", ConfigurationName = "NetExpressGecko5.AtualizadorNetExpress.AtualizadorNetExpressWS")]
    public interface AtualizadorNetExpressWS
    {
        [OperationContract]
        [XmlSerializerFormat]
        versaoAtualNEResponse versaoAtualNE(versaoAtualNE request);

        [OperationContract]
        [XmlSerializerFormat]
        infoAtualizacaoNEResponse infoAtualizacaoNE(infoAtualizacaoNE request);

        [OperationContract]
        [XmlSerializerFormat]
        retornaHashConformeVersaoResponse retornaHashConformeVersao(retornaHashConformeVersao request);

        [OperationContract]
        [XmlSerializerFormat]
        downloadZipadoResponse downloadZipado(downloadZipado request);
    }
}
