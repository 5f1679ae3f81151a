/*
 * Maps a textual switch value to one of three numeric codes and keeps the latest result in a
 * single static field shared by every caller.
 */
using System;

namespace NetExpressRegra.JvJson
{
    public enum PropriedadeChaveEnum
    {
        LIGADO = 1,
        DESLIGADO = 2,
        EXCECAO = 3
    }

    public class PropriedadeChave
    {
        static int propriedadeChave;

        public PropriedadeChave()
        { }

        public static int getPropriedadeChave()
        {
            return propriedadeChave;
        }


        /// <summary>
        /// Matching ignores case, so "Ligado" stores 1; text matching no case leaves the stored
        /// code unchanged, which is 0 before any match.
        /// </summary>
        public static void setPropriedadeChave(string str)
        {
            string param = str.ToLower();

            switch(param)
            {
                case "ligado":
                    propriedadeChave = (int)PropriedadeChaveEnum.LIGADO;
                    break;
                case "desligado":
                    propriedadeChave = (int)PropriedadeChaveEnum.DESLIGADO;
                    break;
                case "excection":
                    propriedadeChave = (int)PropriedadeChaveEnum.EXCECAO;
                    break;
                default:
                    break;
            }
        }
    }
}
