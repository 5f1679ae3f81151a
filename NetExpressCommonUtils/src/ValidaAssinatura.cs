using System;
using System.IO;
using System.Security.Cryptography;

namespace NetExpressCommonUtils
{
    /// <summary>
    /// DSA verification with a DER-encoded public key (X.509 SubjectPublicKeyInfo: SEQUENCE {
    /// SEQUENCE { OID, SEQUENCE { p, q, g } }, BIT STRING { INTEGER y } }) and DER signatures
    /// (SEQUENCE { r, s }), hashed with SHA-1 for a 160-bit q, else SHA-256.
    /// </summary>
    public class ValidaAssinatura
    {
        private readonly DSAParameters _chave;

        public ValidaAssinatura(byte[] publicKey)
        {
            BinaryReader spki = Der(Ler(new BinaryReader(new MemoryStream(publicKey)), 0x30));
            BinaryReader algoritmo = Der(Ler(spki, 0x30));
            Ler(algoritmo, 0x06);
            BinaryReader pqg = Der(Ler(algoritmo, 0x30));
            _chave.P = Inteiro(pqg);
            _chave.Q = Inteiro(pqg);
            _chave.G = Inteiro(pqg, _chave.P.Length);
            byte[] bits = Ler(spki, 0x03);
            _chave.Y = Inteiro(Der(bits, 1), _chave.P.Length);
        }

        public bool validar(byte[] data, byte[] signature)
        {
            BinaryReader rs = Der(Ler(new BinaryReader(new MemoryStream(signature)), 0x30));
            int tamanho = _chave.Q.Length;
            byte[] assinatura = new byte[2 * tamanho];
            Inteiro(rs, tamanho).CopyTo(assinatura, 0);
            Inteiro(rs, tamanho).CopyTo(assinatura, tamanho);

            HashAlgorithm hash = tamanho == 20 ? (HashAlgorithm)SHA1.Create() : SHA256.Create();
            using (DSA dsa = DSA.Create())
            {
                dsa.ImportParameters(_chave);
                return dsa.VerifySignature(hash.ComputeHash(data), assinatura);
            }
        }

        private static BinaryReader Der(byte[] conteudo, int inicio = 0)
        {
            return new BinaryReader(new MemoryStream(conteudo, inicio, conteudo.Length - inicio));
        }

        /// <summary>
        /// Reads one DER element with the given tag and gives its content.
        /// </summary>
        private static byte[] Ler(BinaryReader leitor, byte tag)
        {
            if (leitor.ReadByte() != tag)
                throw new CryptographicException("DER inesperado");
            int tamanho = leitor.ReadByte();
            if (tamanho > 0x80)
            {
                int bytes = tamanho & 0x7f;
                tamanho = 0;
                for (int i = 0; i < bytes; i++)
                    tamanho = (tamanho << 8) | leitor.ReadByte();
            }
            return leitor.ReadBytes(tamanho);
        }

        /// <summary>
        /// An INTEGER as unsigned big-endian bytes, left-padded to tamanho when given.
        /// </summary>
        private static byte[] Inteiro(BinaryReader leitor, int tamanho = 0)
        {
            byte[] valor = Ler(leitor, 0x02);
            int zeros = 0;
            while (zeros < valor.Length - 1 && valor[zeros] == 0)
                zeros++;
            int comprimento = Math.Max(valor.Length - zeros, tamanho);
            byte[] resultado = new byte[comprimento];
            Array.Copy(valor, zeros, resultado, comprimento - (valor.Length - zeros), valor.Length - zeros);
            return resultado;
        }
    }
}
