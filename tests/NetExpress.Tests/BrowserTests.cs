using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using App;
using Mono.Data.Sqlite;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.DAO;
using NetExpressCommonUtils.Entidade;
using NetExpressGecko5.AtualizadorNetExpress;
using NetExpressGecko5.SplashScreen;
using NetExpressGecko5.UpdateNetExpress.AtualizacaoNE;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("Browser")]
    public class BrowserTests
    {
        [Fact]
        public void ValidateUrlAllowsThePortalStoredDomainsAndObb()
        {
            new ConfigRepository().MergeDomains(new List<string> { "banco-teste.example" });
            var processor = new DomainXmlProcessor();

            Assert.Equal(0, processor.ValidateUrl("about:blank"));
            Assert.Equal(0, processor.ValidateUrl("https://portal.site.example/x"));
            Assert.Equal(0, processor.ValidateUrl("https://www.portal.site.example/"));
            Assert.Equal(0, processor.ValidateUrl("https://banco-teste.example/inicio"));
            Assert.Equal(0, processor.ValidateUrl("https://ib.banco-teste.example/"));
            Assert.Equal(0, processor.ValidateUrl("banco-teste.example/inicio"));
            Assert.Equal(1, processor.ValidateUrl("https://xbanco-teste.example/"));
            Assert.Equal(1, processor.ValidateUrl("https://desconhecido.example/"));
            Assert.Equal(1, processor.ValidateUrl("https://desconhecido.example/?volta=about:blank"));
            Assert.Equal(0, processor.ValidateUrl("http://servidor.com/o-obb-ws"));
        }

        [Fact]
        public void SecurityComponentInstallGivesTenWhenTheUpdaterCannotStart()
        {
            string atualizador = Path.Combine(Utils.getPathStartupApplication(), "NetExpressAtualizacaoExec.exe");
            File.Move(atualizador, atualizador + ".fora");
            try
            {
                Assert.Equal(10, new SecurityComponentInstaller().InstallSecurityComponent());
            }
            finally
            {
                File.Move(atualizador + ".fora", atualizador);
            }
        }

        [Fact]
        public void DomainFilesThatDoNotValidateGiveTwoAndTheCertificateIsCopiedOnce()
        {
            File.WriteAllText(Path.Combine(Utils.getTempPath(), "dominio.v2.xml"), "assinatura\n<configuracoes><dominio>x.example</dominio></configuracoes>");
            var processor = new DomainXmlProcessor();
            Assert.Equal(2, processor.ProcessDomainXml());

            string destino = NetExpressConstantes.PATH_WITH_CERTIFICATE_VALIDA;
            string origem = Path.Combine(Utils.getPathStartupApplication(), "ca2.cer");
            Directory.CreateDirectory(NetExpressConstantes.APPLICATION_USED_FOLDER);
            File.Delete(destino);
            File.WriteAllText(origem, "primeiro");
            Assert.Equal(0, processor.VerifyValidatorCertificate());
            File.WriteAllText(origem, "segundo");
            Assert.Equal(0, processor.VerifyValidatorCertificate());
            Assert.Equal("primeiro", File.ReadAllText(destino));

            File.Delete(destino);
            File.Delete(origem);
            Assert.Equal(1, processor.VerifyValidatorCertificate());
        }

        [Fact]
        public void LoadersPutWhatTheRepositoryHoldsIntoTheSessionAndLeaveItAloneOtherwise()
        {
            var repository = new ConfigRepository();
            repository.ClearFavorites();
            repository.ClearObbConfig();
            var favorito = new Favorito { Id = 9, Url = "https://anterior.example" };
            BrowserState.Favorite = favorito;
            SessionState.GetInstance().ConfigObbPlus = null;

            new FavoriteLoader().LoadFavorite();
            new ObbPlusConfigLoader().LoadObbPlusConfig();
            Assert.Same(favorito, BrowserState.Favorite);
            Assert.Null(SessionState.GetInstance().ConfigObbPlus);

            using (var conexao = new SqliteConnection("Data Source=" + Path.Combine(NetExpressConstantes.APPLICATION_USED_FOLDER, "NetExpress.db")))
            {
                conexao.Open();
                new SqliteCommand("INSERT INTO Favorito (Url) VALUES ('https://banco.example/favorito')", conexao).ExecuteNonQuery();
            }
            repository.SaveObbConfig(new ConfigOBBPlusDAO(new ConfigOBBPlus
            {
                Id = 1, EndSrvObb = "obb", PtSrvObb = 8443, IpLocSol = "10.0.0.1", IpReq = "obb", MacLocSol = "AA",
                VersaoApp = "10", IdInstObb = "7", FlagObb = true, Ass = "assinatura",
            }));

            new FavoriteLoader().LoadFavorite();
            new ObbPlusConfigLoader().LoadObbPlusConfig();
            Assert.Equal("https://banco.example/favorito", BrowserState.Favorite.Url);
            Assert.Equal(8443, SessionState.GetInstance().ConfigObbPlus.PtSrvObb);
            Assert.True(SessionState.GetInstance().ConfigObbPlus.FlagObb);
            repository.ClearFavorites();
            repository.ClearObbConfig();
        }

        [Fact]
        public void DownloadDependencesSavesTheFilesInTempUnderTheirNames()
        {
            using (var servidor = new ServidorHttp(47192))
            {
                servidor.Arquivos["/netexpress?arquivo=dominio.v2.xml"] = Encoding.UTF8.GetBytes("dominios");
                servidor.Arquivos["/netexpress?arquivo=wlist.json"] = Encoding.UTF8.GetBytes("{}");
                var downloads = new DownloadDependences();

                Assert.True(downloads.downloadDominioDependence());
                Assert.Equal("dominios", File.ReadAllText(Path.Combine(Utils.getTempPath(), "dominio.v2.xml")));
                Assert.Equal(3, downloads.downloadJsonsJavaEmbarcado());
                Assert.Equal("{}", File.ReadAllText(Path.Combine(Utils.getTempPath(), "wlist.json")));

                lock (servidor.Arquivos) servidor.Arquivos.Clear();
                Assert.False(downloads.downloadDominioDependence());
                Assert.Equal(1, downloads.downloadJsonsJavaEmbarcado());
            }
        }

        [Fact]
        public void UpdateDownloadsItsFilesAndRunsThemThroughTheUpdaterWindow()
        {
            string json = "{\"1p0\": {\"1p0\": {\"NomeExecutavel\": \"NetExpress.TestInstaller.exe.sig\", \"Url\": \"http://127.0.0.1:47194/setup\","
                + " \"UrlsDepends\": [{\"NomeExecutavel\": \"dependencia.dll.sig\", \"Url\": \"http://127.0.0.1:47194/dependencia\"}],"
                + " \"Packages\": [{\"NomeExecutavel\": \"pacote.zip.sig\", \"Url\": \"http://127.0.0.1:47194/pacote\", \"HashUrl\": \"h1\"}],"
                + " \"HashUrl\": \"h0\", \"DataLimite\": \"\", \"DataAtual\": \"\", \"IsExe\": \"false\", \"FeedbackWindow\": true}}}";
            string pasta = Path.Combine(Utils.getTempPath(), "NetExpressAtualizacao");
            string logJanela = UpdaterWindowTests.LogJanela;
            File.Delete(logJanela);
            using (new ServicoAtualizacao())
            using (var servidor = new ServidorHttp(47194))
            {
                servidor.Arquivos["/setup"] = File.ReadAllBytes(ServicoAtualizacao.Pacote(null).Caminho);
                servidor.Arquivos["/dependencia"] = ServicoAtualizacao.Assinar(Encoding.UTF8.GetBytes("dependencia"));
                servidor.Arquivos["/pacote"] = ServicoAtualizacao.Assinar(Encoding.UTF8.GetBytes("pacote"));

                Assert.Equal(0, new NetExpressPopupUpdate(json).exibirJanela());

                for (int i = 0; i < 300 && !(File.Exists(logJanela) && File.ReadAllText(logJanela).Contains("Procedimento finalizado")); i++)
                    Thread.Sleep(200);
                Assert.Contains("Procedimento finalizado com suces", File.ReadAllText(logJanela));
                Assert.Equal("dependencia", File.ReadAllText(Path.Combine(pasta, "dependencia.dll")));
                Assert.Equal("pacote", File.ReadAllText(Path.Combine(pasta, "pacote.zip")));
                Assert.False(File.Exists(Path.Combine(pasta, "atualizacao.dat")));
            }
        }

        [Fact]
        public void CookieCleaningCountsTheRowsOfTheProfilesCookieDatabase()
        {
            string perfil = Path.Combine(Path.GetTempPath(), "perfil-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(perfil);
            using (var conexao = new SqliteConnection("Data Source=" + Path.Combine(perfil, "cookies.sqlite")))
            {
                conexao.Open();
                new SqliteCommand("CREATE TABLE moz_cookies (id INTEGER PRIMARY KEY, name TEXT); INSERT INTO moz_cookies (name) VALUES ('a'), ('b');", conexao).ExecuteNonQuery();
            }
            Gecko.Xpcom.ProfileDirectory = perfil;
            var cookie = new NetExpressGecko5.Menu_Opcoes.Configuracao_da_Aplicacao.ConfiguracaoCookie.Cookie();

            cookie.LimparCookie();

            Assert.Equal(2, cookie.NumeroLinhasAntes);
        }

        [Fact]
        public void UpdateCheckerComparesTheServiceReplyWithTheVersion()
        {
            var host = new ServiceHost(typeof(ServicoAtualizadorFalso), new Uri("http://127.0.0.1:47193/"));
            host.AddServiceEndpoint(typeof(AtualizadorNetExpressWS), new BasicHttpBinding(), "AtualizadorNetExpressWS");
            host.Open();
            try
            {
                ServicoAtualizadorFalso.Resposta = " " + NetExpressConstantesVersion.VERSAO_APLICACAO + " ";
                Assert.Equal(0, new UpdateChecker().RunUpdateProcess());
                Assert.Equal(NetExpressConstantesVersion.VERSAO_APLICACAO, ServicoAtualizadorFalso.VersaoRecebida);
                ServicoAtualizadorFalso.Resposta = "nova versão, sem JSON";
                Assert.Equal(0, new UpdateChecker().RunUpdateProcess());
            }
            finally
            {
                host.Close();
            }
            Assert.Equal(1, new UpdateChecker().RunUpdateProcess());
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class ServicoAtualizadorFalso : AtualizadorNetExpressWS
        {
            public static string Resposta;
            public static string VersaoRecebida;

            public infoAtualizacaoNEResponse infoAtualizacaoNE(infoAtualizacaoNE request)
            {
                VersaoRecebida = request.infoClientNE;
                return new infoAtualizacaoNEResponse(Resposta);
            }

            public versaoAtualNEResponse versaoAtualNE(versaoAtualNE request)
            {
                throw new NotSupportedException();
            }

            public retornaHashConformeVersaoResponse retornaHashConformeVersao(retornaHashConformeVersao request)
            {
                throw new NotSupportedException();
            }

            public downloadZipadoResponse downloadZipado(downloadZipado request)
            {
                throw new NotSupportedException();
            }
        }
    }
}
