using System;
using System.IO;

namespace NetExpressCommonUtils.Constantes
{
    public static class NetExpressConstantes
    {
        public const string VERSAO = "1.0";

        /// <summary>
        /// The NetExpress folder under the roaming application data.
        /// </summary>
        public static readonly string APPLICATION_USED_FOLDER = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NetExpress");

        /// <summary>
        /// The certificate that validates the signed domain and embedded-Java files.
        /// </summary>
        public static readonly string PATH_WITH_CERTIFICATE_VALIDA = Path.Combine(APPLICATION_USED_FOLDER, "ca2.cer");

        public const string USER_AGENT = "Mozilla/5.0 (Windows NT 10.0; rv:45.0) Gecko/20100101 NetExpress/" + VERSAO;
    }

    public static class NetExpressConstantesVersion
    {
        public const string VERSAO_APLICACAO = NetExpressConstantes.VERSAO;
    }
}
