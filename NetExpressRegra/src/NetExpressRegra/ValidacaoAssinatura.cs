/*
 * Checks an RSA signature over the text of a file. validarAssinaturaArquivo loads the public key
 * from an X.509 certificate file. It then reads the signed file, where the first line holds the
 * Base64 signature and the other lines hold the signed text. Both go to VerifyData along with the
 * exported public parameters. VerifyData encodes the text with an encoding named in the string
 * resources and verifies it against a hash algorithm whose name, also from the resources, is
 * mapped to an OID.
 */
using Bootstrap;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.Log;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace NetExpressRegra
{
    public class ValidacaoAssinatura
    {
        private static readonly string TAG = StringResources.GetString(156);
        private static readonly string ENCODING = StringResources.GetString(122);
        private static readonly string TAG_SHA256 = StringResources.GetString(143);

        public ValidacaoAssinatura()
        {
        }

        /// <summary>
        /// Returns false when key import or verification throws a CryptographicException, after
        /// writing the message to the console.
        /// </summary>
        public bool VerifyData(string originalMessage, string signedMessage, RSAParameters publicKey)
        {
            bool success = false;

            using (RSACryptoServiceProvider rsaAlg = new RSACryptoServiceProvider())
            {
                Encoding encoding = Encoding.GetEncoding(ENCODING);

                byte[] bytesToVerify = encoding.GetBytes(originalMessage);
                // Malformed or null Base64 throws here, outside the try, so the exception reaches
                // the caller.
                byte[] signedBytes = Convert.FromBase64String(signedMessage);

                try
                {
                    rsaAlg.ImportParameters(publicKey);

                    success = rsaAlg.VerifyData(bytesToVerify, CryptoConfig.MapNameToOID(TAG_SHA256), signedBytes);
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    // Keeps the imported key out of the key container when the provider is
                    // disposed.
                    rsaAlg.PersistKeyInCsp = false;
                }
            }

            return success;
        }

        public RSACryptoServiceProvider getPublicKeyFromCertificate(string pathCertificado)
        {
            X509Certificate2 cert = new X509Certificate2(pathCertificado);
            // The cast throws InvalidCastException if the certificate's key is not an
            // RSACryptoServiceProvider.
            RSACryptoServiceProvider publicKeyGetFromCert = (RSACryptoServiceProvider)cert.PublicKey.Key;

            return publicKeyGetFromCert;
        }

        public bool validarAssinaturaArquivo(string pathCertificado, string pathArquivoAssinado)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, TAG);
            log.Funcao = "validarAssinaturaArquivo()";

            log.log("INICIO");

            RSACryptoServiceProvider key = getPublicKeyFromCertificate(pathCertificado);
            log.log("seta a chave publica do certificado x509...");

            //le o arquivo assinado
            string signedMessage = "";
            string line = "";
            bool valido = false;
            StringBuilder textoOriginalAssinado = new StringBuilder();

            log.log("pathArquivoAssinado: " + pathArquivoAssinado);

            using (StreamReader sr = new StreamReader(pathArquivoAssinado))
            {
                // An empty file yields null here, which makes Convert.FromBase64String throw
                // later.
                signedMessage = sr.ReadLine();

                while ((line = sr.ReadLine()) != null)
                {
                    log.log("adicionando linha no textoOriginal: ");
                    // Lines are joined without line breaks, so lines "ab" and "cd" are verified as
                    // "abcd".
                    textoOriginalAssinado.Append(line);
                }//FIM WHILE

                log.log("transformado em RSAParameters com a chave publica");
                // Exports only the public parameters (false), which is all that verification
                // needs.
                valido = VerifyData(textoOriginalAssinado.ToString(), signedMessage, key.ExportParameters(false));
            }//FIM USING FILE

            log.log("FIM");
            return valido;
        }

        
    }
}
