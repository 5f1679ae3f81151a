namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Mono.Data.Sqlite;
    using NetExpressCommonUtils.Constantes;
    using NetExpressCommonUtils.DAO;
    using NetExpressCommonUtils.Entidade;

    /// <summary>
    /// The browser's settings in one SQLite file under APPLICATION_USED_FOLDER: allowed domains,
    /// the favourite, the OBB configuration and the two parameters of ConfigAplicacao.
    /// </summary>
    class ConfigRepository
    {
        private const string COOKIE_LIMIT = "LimiteCookie";
        private const string INITIAL_FAVORITE = "FavoritoInicial";

        private readonly string connectionString;

        public ConfigRepository()
        {
            Directory.CreateDirectory(NetExpressConstantes.APPLICATION_USED_FOLDER);
            connectionString = "Data Source=" + Path.Combine(NetExpressConstantes.APPLICATION_USED_FOLDER, "NetExpress.db");
            Execute("CREATE TABLE IF NOT EXISTS Dominio (Id INTEGER PRIMARY KEY AUTOINCREMENT, Nome TEXT NOT NULL UNIQUE COLLATE NOCASE);"
                + "CREATE TABLE IF NOT EXISTS Favorito (Id INTEGER PRIMARY KEY AUTOINCREMENT, Url TEXT NOT NULL);"
                + "CREATE TABLE IF NOT EXISTS ConfigOBBPlus (Id INTEGER PRIMARY KEY, EndSrvObb TEXT, PtSrvObb INTEGER, IpLocSol TEXT, IpReq TEXT,"
                + " MacLocSol TEXT, VersaoApp TEXT, IdInstObb TEXT, FlagObb INTEGER, Ass TEXT);"
                + "CREATE TABLE IF NOT EXISTS Parametro (Nome TEXT PRIMARY KEY, Valor TEXT);");
        }

        /// <summary>
        /// Adds the domains not stored yet; gives how many were added (0 for no list).
        /// </summary>
        public int MergeDomains(List<string> domains)
        {
            int added = 0;
            if (domains == null)
                return added;
            foreach (string domain in domains)
                added += Execute("INSERT OR IGNORE INTO Dominio (Nome) VALUES (@nome)", "@nome", domain);
            return added;
        }

        /// <summary>
        /// The stored domain equal to host, or null.
        /// </summary>
        public Dominio FindDomainMatch(string host)
        {
            return FindDomain("SELECT Id, Nome FROM Dominio WHERE Nome = @host LIMIT 1", host);
        }

        /// <summary>
        /// A stored domain of which host is a subdomain, or null.
        /// </summary>
        public Dominio FindDomainBySuffix(string host)
        {
            return FindDomain("SELECT Id, Nome FROM Dominio WHERE lower(@host) LIKE '%.' || lower(Nome) LIMIT 1", host);
        }

        private Dominio FindDomain(string sql, string host)
        {
            Dominio found = null;
            Query(sql, r => found = new Dominio { Id = r.GetInt32(0), Nome = r.GetString(1) }, "@host", host);
            return found;
        }

        /// <summary>
        /// The favourite; Id 0 when there is none.
        /// </summary>
        public Favorito LoadFavorite()
        {
            Favorito favorite = new Favorito();
            Query("SELECT Id, Url FROM Favorito ORDER BY Id LIMIT 1", r => favorite = new Favorito { Id = r.GetInt32(0), Url = r.GetString(1) });
            return favorite;
        }

        public int ClearFavorites()
        {
            return Execute("DELETE FROM Favorito");
        }

        /// <summary>
        /// The OBB configuration; Id 0 when there is none.
        /// </summary>
        public ConfigOBBPlus LoadObbConfig()
        {
            ConfigOBBPlus config = new ConfigOBBPlus();
            Query("SELECT Id, EndSrvObb, PtSrvObb, IpLocSol, IpReq, MacLocSol, VersaoApp, IdInstObb, FlagObb, Ass FROM ConfigOBBPlus ORDER BY Id LIMIT 1",
                r => config = new ConfigOBBPlus
                {
                    Id = r.GetInt32(0), EndSrvObb = r.GetString(1), PtSrvObb = r.GetInt32(2), IpLocSol = r.GetString(3),
                    IpReq = r.GetString(4), MacLocSol = r.GetString(5), VersaoApp = r.GetString(6), IdInstObb = r.GetString(7),
                    FlagObb = r.GetInt32(8) != 0, Ass = r.GetString(9),
                });
            return config;
        }

        /// <summary>
        /// Replaces the stored OBB configuration with this one.
        /// </summary>
        public int SaveObbConfig(ConfigOBBPlusDAO dao)
        {
            ConfigOBBPlus c = dao.ConfigOBBPlus;
            ClearObbConfig();
            return Execute("INSERT INTO ConfigOBBPlus (Id, EndSrvObb, PtSrvObb, IpLocSol, IpReq, MacLocSol, VersaoApp, IdInstObb, FlagObb, Ass)"
                + " VALUES (@id, @end, @pt, @ipLoc, @ipReq, @mac, @versao, @idInst, @flag, @ass)",
                "@id", c.Id, "@end", c.EndSrvObb, "@pt", c.PtSrvObb, "@ipLoc", c.IpLocSol, "@ipReq", c.IpReq, "@mac", c.MacLocSol,
                "@versao", c.VersaoApp, "@idInst", c.IdInstObb, "@flag", c.FlagObb ? 1 : 0, "@ass", c.Ass);
        }

        public int ClearObbConfig()
        {
            return Execute("DELETE FROM ConfigOBBPlus");
        }

        public int SaveCookieLimit(string enabled)
        {
            return SaveParameter(COOKIE_LIMIT, enabled);
        }

        public bool IsCookieLimitEnabled()
        {
            return LoadParameter(COOKIE_LIMIT) == "true";
        }

        public int SaveInitialFavorite(string enabled)
        {
            return SaveParameter(INITIAL_FAVORITE, enabled);
        }

        /// <summary>
        /// 1 when set to "true", 2 when set to anything else, 0 when never set.
        /// </summary>
        public int GetInitialFavorite()
        {
            string value = LoadParameter(INITIAL_FAVORITE);
            if (value == null)
                return 0;
            return value == "true" ? 1 : 2;
        }

        private int SaveParameter(string name, string value)
        {
            return Execute("INSERT OR REPLACE INTO Parametro (Nome, Valor) VALUES (@nome, @valor)", "@nome", name, "@valor", value);
        }

        private string LoadParameter(string name)
        {
            string value = null;
            Query("SELECT Valor FROM Parametro WHERE Nome = @nome", r => value = r.GetString(0), "@nome", name);
            return value;
        }

        private int Execute(string sql, params object[] parameters)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        private void Query(string sql, Action<SqliteDataReader> read, params object[] parameters)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, parameters))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    read(reader);
            }
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// parameters alternate names and values.
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < parameters.Length; i += 2)
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
            return command;
        }
    }
}
