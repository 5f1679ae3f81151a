using System;
using System.IO;
using Mono.Data.Sqlite;

namespace NetExpressCommonUtils.SQL
{
    /// <summary>
    /// Reads the engine's cookie database (cookies.sqlite) in a profile folder.
    /// </summary>
    public class ConsultaCookiesGeckofx
    {
        private readonly string _banco;

        public ConsultaCookiesGeckofx(string diretorioPerfil)
        {
            _banco = Path.Combine(diretorioPerfil, "cookies.sqlite");
        }

        /// <summary>
        /// The number of cookies stored; 0 when the profile has no cookie database.
        /// </summary>
        public int ConsultarLinhas()
        {
            if (!File.Exists(_banco))
                return 0;
            using (SqliteConnection conexao = new SqliteConnection("Data Source=" + _banco))
            {
                conexao.Open();
                using (SqliteCommand comando = new SqliteCommand("SELECT COUNT(*) FROM moz_cookies", conexao))
                {
                    return Convert.ToInt32(comando.ExecuteScalar());
                }
            }
        }
    }
}
