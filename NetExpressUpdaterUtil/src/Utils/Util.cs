/*
 * Turns objects into bytes with BinaryFormatter and sends each over a stream as a 4-byte length
 * followed by that body. The receiver reads the length, then exactly that many bytes, and rebuilds
 * the object through a binder that admits only this assembly's types, enums, primitives, strings,
 * arrays and List<> of these. EnviarObjeto on one end must be paired with ReceberObjeto on the
 * other, since each expects this framing. The class also checks the Windows version and shows a
 * Windows Forms message box for a MensagemObj.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using NetExpressUpdaterUtil.Comm.Data;

namespace NetExpressUpdaterUtil.Utils
{
    /// <summary>
    /// Object framing between the updater's programs: each object travels as a 4-byte length and
    /// its BinaryFormatter body.
    /// </summary>
    public static class Util
    {
        public static byte[] ObjectToByteArray(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object ByteArrayToObject(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return new BinaryFormatter { Binder = new TiposDoAtualizador() }.Deserialize(ms);
            }
        }

        /// <summary>
        /// Reads back only the updater's own data types, with the enums, strings and lists they
        /// hold; a body naming any other type is refused.
        /// </summary>
        private sealed class TiposDoAtualizador : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing true makes an unknown type name throw here instead of returning null, so
                // Permitido is never given null.
                Type tipo = Type.GetType(typeName + ", " + assemblyName, true);
                if (!Permitido(tipo))
                    throw new SerializationException("Tipo não permitido: " + tipo.FullName);
                return tipo;
            }

            private static bool Permitido(Type tipo)
            {
                if (tipo.IsArray)
                    return Permitido(tipo.GetElementType());
                // List<> is the only generic type let through, and only if its element type also
                // passes: List<string> is accepted, but List<object> and Dictionary<,> are
                // refused.
                if (tipo.IsGenericType)
                    return tipo.GetGenericTypeDefinition() == typeof(List<>) && Permitido(tipo.GetGenericArguments()[0]);
                return tipo.Assembly == typeof(Util).Assembly || tipo.IsEnum || tipo.IsPrimitive || tipo == typeof(string);
            }
        }

        public static void EnviarObjeto(Stream stream, object obj)
        {
            byte[] corpo = ObjectToByteArray(obj);
            // BitConverter writes the length in the machine's byte order, so both ends must share
            // that order.
            stream.Write(BitConverter.GetBytes(corpo.Length), 0, 4);
            stream.Write(corpo, 0, corpo.Length);
            stream.Flush();
        }

        public static object ReceberObjeto(Stream stream)
        {
            // A negative length from a corrupt prefix throws when LerBytes allocates its buffer.
            int tamanho = BitConverter.ToInt32(LerBytes(stream, 4), 0);
            return ByteArrayToObject(LerBytes(stream, tamanho));
        }

        private static byte[] LerBytes(Stream stream, int quantidade)
        {
            byte[] bytes = new byte[quantidade];
            int lidos = 0;
            // Stream.Read can return fewer bytes than asked, so the loop runs until the count is
            // filled. A return of zero means the other side closed before the frame ended.
            while (lidos < quantidade)
            {
                int n = stream.Read(bytes, lidos, quantidade - lidos);
                if (n <= 0)
                    throw new EndOfStreamException();
                lidos += n;
            }
            return bytes;
        }

        public static bool IsWinVistaOrHigher()
        {
            OperatingSystem os = Environment.OSVersion;
            // Vista and later versions report major version 6 or above.
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
        }

        /// <summary>
        /// Shows the installer's question and gives the button the user pressed.
        /// </summary>
        public static MensagemObj.MensagemObjResult ShowMessageBoxWindowsForms(IWin32Window owner, MensagemObj mensagem)
        {
            DialogResult resultado = MessageBox.Show(owner, mensagem.Texto, mensagem.Titulo, mensagem.Botoes);
            // The pressed button is passed on by its numeric DialogResult value; for example OK,
            // which is 1, becomes MensagemObjResult value 1.
            return (MensagemObj.MensagemObjResult)(int)resultado;
        }
    }
}
