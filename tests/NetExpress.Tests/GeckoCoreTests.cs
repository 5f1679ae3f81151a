using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Gecko;
using Gecko.Events;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Constantes;
using NetExpressCore;
using NetExpressCore.ConfiguracaoGeckoFx;
using NetExpressCore.Favicon;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("Gecko")]
    public class GeckoCoreTests
    {
        [Fact]
        public void WindowManagerSetsTheEngineUp()
        {
            new WindowManager();

            Assert.Equal(Utils.getPathXulrunner(), Xpcom.BinDirectory);
            Assert.Equal(NetExpressConstantes.USER_AGENT, GeckoPreferences.User["general.useragent.override"]);
            Assert.Equal(false, GeckoPreferences.Default["browser.download.useDownloadDir"]);
            Assert.Equal(true, GeckoPreferences.Default["browser.download.manager.showWhenStarting"]);
            Assert.Equal(2, GeckoPreferences.Default["dom.disable_open_during_load"]);
        }

        [Fact]
        public void ProxyPreferencesComeFromTheProxySettingsFile()
        {
            string arquivo = Path.Combine(NetExpressConstantes.APPLICATION_USED_FOLDER, "ConfigProxy.xml");
            File.Delete(arquivo);
            new GeckoConfiguracoes().carregarConfiguracoesProxy();
            Assert.Null(GeckoPreferences.User["network.proxy.ssl"]);
            Assert.Null(GeckoPreferences.User["network.proxy.authentication_username"]);

            Directory.CreateDirectory(NetExpressConstantes.APPLICATION_USED_FOLDER);
            File.WriteAllText(arquivo, "<ConfigProxy><Servidor>proxy.livre</Servidor><Porta>8080</Porta></ConfigProxy>");
            new GeckoConfiguracoes().carregarConfiguracoesProxy();
            Assert.Equal(1, GeckoPreferences.User["network.proxy.type"]);
            Assert.Equal("proxy.livre", GeckoPreferences.User["network.proxy.http"]);
            Assert.Equal("proxy.livre", GeckoPreferences.User["network.proxy.ssl"]);
            Assert.Null(GeckoPreferences.User["network.proxy.authentication_username"]);

            File.WriteAllText(arquivo, "<ConfigProxy><Servidor>proxy.corp</Servidor><Porta>3128</Porta>"
                + "<Dominio>CORP</Dominio><Usuario>ana</Usuario><Senha>segredo</Senha></ConfigProxy>");
            try
            {
                new GeckoConfiguracoes().carregarConfiguracoesProxy();
            }
            finally
            {
                File.Delete(arquivo);
            }

            Assert.Equal(1, GeckoPreferences.User["network.proxy.type"]);
            Assert.Equal("proxy.corp", GeckoPreferences.User["network.proxy.ssl"]);
            Assert.Equal(3128, GeckoPreferences.User["network.proxy.ssl_port"]);
            Assert.Equal(3128, GeckoPreferences.User["network.proxy.http_port"]);
            Assert.Equal("proxy.corp", GeckoPreferences.User["network.proxy.socks"]);
            Assert.Equal(@"CORP\ana", GeckoPreferences.User["network.proxy.authentication_username"]);
            Assert.Equal("segredo", GeckoPreferences.User["network.proxy.authentication_password"]);
        }

        [Fact]
        public void ACertificateErrorIsNeverAcceptedAndMarksThePageInvalid()
        {
            var browser = new NetExpressWebBrowserGecko();
            var erro = new GeckoNSSErrorEventArgs(new Uri("https://nfe.example/ws/generateNFe"), "Peer's certificate is not OK");

            // Raised as the engine raises it on a certificate error.
            var nssError = (EventHandler<GeckoNSSErrorEventArgs>)typeof(GeckoWebBrowser)
                .GetField("NSSError", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
            nssError(browser, erro);

            Assert.False(erro.Handled);
            Assert.Equal("about:blank", browser.Url.ToString());
            Assert.False((bool)typeof(NetExpressWebBrowserGecko)
                .GetField("certificateIsValid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser));
        }

        [Fact]
        public void FaviconIsFetchedFromThePageHost()
        {
            // The favicon's address is built from the page's host alone, so the page is on the
            // default port.
            using (var servidor = new ServidorHttp(80))
            using (var icone = new Bitmap(16, 16))
            using (var png = new MemoryStream())
            {
                icone.Save(png, ImageFormat.Png);
                servidor.Arquivos["/favicon.ico"] = png.ToArray();
                var browser = new NetExpressWebBrowserGecko();
                browser.Navigate("http://127.0.0.1/pagina.html");

                Image imagem = new NetExpressFavicon().GetFavIcon(browser);

                Assert.Equal(16, imagem.Width);
                Assert.Equal(new[] { "/favicon.ico" }, servidor.Pedidos);
            }
        }
    }
}
