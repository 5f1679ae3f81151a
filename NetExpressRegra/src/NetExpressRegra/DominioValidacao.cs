/*
 * Checks a file's signature against the certificate at a fixed constant path by handing both paths
 * to ValidacaoAssinatura. It logs start and end under a tag read from the string resources.
 */
using Bootstrap;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.Log;
using System.Text;

namespace NetExpressRegra
{
    public class DominioValidacao
    {
        private static readonly string TAG = StringResources.GetString(1);

        public DominioValidacao()
        {
        }

        public bool validarArquivo(string arquivo)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, TAG);
            log.Funcao = "validarArquivo()";
            log.log("INICIO");
            string certificadoPath = NetExpressConstantes.PATH_WITH_CERTIFICATE_VALIDA;
            log.log("certificadoPath: ");

            ValidacaoAssinatura validacaoAssinatura = new ValidacaoAssinatura();
            log.log("FIM");
            // Exceptions from opening the certificate or the file reach the caller; false means
            // the signature did not verify.
            return validacaoAssinatura.validarAssinaturaArquivo(certificadoPath, arquivo);
        }
    }
}
