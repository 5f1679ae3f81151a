using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ZenleriaSigUtilVerifier
{
    /// <summary>
    /// Checks a signed package: its first line is the Base64 RSA-SHA256 signature of the bytes
    /// after that line, made with the key of the certificate that the setting CertificadoConfiavel
    /// names.
    /// </summary>
    public static class SigVerifier
    {
        /// <summary>
        /// Writes the verified content to outputPath; false, and nothing written, when the file
        /// cannot be read or its signature does not verify.
        /// </summary>
        public static bool VerifyData(string signedFile, string outputPath)
        {
            try
            {
                byte[] arquivo = File.ReadAllBytes(signedFile);
                int fimLinha = Array.IndexOf(arquivo, (byte)'\n');
                if (fimLinha < 0)
                    return false;
                byte[] assinatura = Convert.FromBase64String(Encoding.ASCII.GetString(arquivo, 0, fimLinha).Trim());
                byte[] conteudo = new byte[arquivo.Length - fimLinha - 1];
                Array.Copy(arquivo, fimLinha + 1, conteudo, 0, conteudo.Length);

                X509Certificate2 certificado = new X509Certificate2(CaminhoCertificado());
                RSACryptoServiceProvider chave = (RSACryptoServiceProvider)certificado.PublicKey.Key;
                if (!chave.VerifyData(conteudo, "SHA256", assinatura))
                    return false;

                File.WriteAllBytes(outputPath, conteudo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string CaminhoCertificado()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["CertificadoConfiavel"]);
        }
    }
}
