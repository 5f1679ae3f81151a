using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using Gecko;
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
            Assert.Equal("proxy.corp", GeckoPreferences.User["network.proxy.socks"]);
            Assert.Equal(@"CORP\ana", GeckoPreferences.User["network.proxy.authentication_username"]);
            Assert.Equal("segredo", GeckoPreferences.User["network.proxy.authentication_password"]);
        }

        [Fact]
        public void FaviconIsFetchedFromThePageHost()
        {
            int porta = 80; // the favicon address is built from the host alone, on the default port
            string pedido = null;
            byte[] png;
            using (var icone = new Bitmap(16, 16))
            using (var ms = new MemoryStream())
            {
                icone.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            var servidor = new HttpListener();
            servidor.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            servidor.Start();
            var atendimento = new Thread(() =>
            {
                var contexto = servidor.GetContext();
                pedido = contexto.Request.Url.AbsolutePath;
                contexto.Response.OutputStream.Write(png, 0, png.Length);
                contexto.Response.Close();
            });
            atendimento.Start();
            try
            {
                var browser = new NetExpressWebBrowserGecko();
                browser.Navigate("http://127.0.0.1:" + porta + "/pagina.html");

                Image imagem = new NetExpressFavicon().GetFavIcon(browser);

                Assert.NotNull(imagem);
                Assert.Equal(16, imagem.Width);
                Assert.Equal("/favicon.ico", pedido);
            }
            finally
            {
                atendimento.Join(5000);
                servidor.Close();
            }
        }
    }
}
