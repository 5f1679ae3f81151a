using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Constantes;
using NetExpressCommonUtils.Entidade;
using NetExpressRegra;
using NetExpressRegra.Java;
using NetExpressRegra.JvJson;
using NetExpressRegra.OBBplus;
using NetExpressUpdaterUtil.Comm;
using Xunit;

namespace NetExpress.Tests
{
    [Collection("JavaInfo")]
    public class RegraTests
    {
        [Fact]
        public void CheckJavaUrlMatchesTheWhitelistEntries()
        {
            var analise = new JvAnalize();
            JavaInfo.WHITE_URLS = new List<string>
            {
                "banco.example", "https://seguro.example/app", "http://porta.example:8080", "rotulo#rotulado.example/area",
            };

            Assert.True(analise.checkJavaURL("https://banco.example/x"));
            Assert.True(analise.checkJavaURL("http://sub.banco.example/"));
            Assert.False(analise.checkJavaURL("https://evilbanco.example/"));
            Assert.True(analise.checkJavaURL("https://seguro.example/app/x"));
            Assert.False(analise.checkJavaURL("http://seguro.example/app"));
            Assert.False(analise.checkJavaURL("https://sub.seguro.example/app"));
            Assert.False(analise.checkJavaURL("https://seguro.example/apps"));
            Assert.True(analise.checkJavaURL("http://porta.example:8080/"));
            Assert.False(analise.checkJavaURL("http://porta.example:9090/"));
            Assert.True(analise.checkJavaURL("https://rotulado.example/area/1"));
            Assert.False(analise.checkJavaURL("nao e url"));

            JavaInfo.WHITE_URLS = null;
            Assert.False(analise.checkJavaURL("https://banco.example/x"));
        }

        [Fact]
        public void CheckJavaVersionInClientReadsTheJavaProgramAgainstTheRanges()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "jv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string jv = Path.Combine(pasta, "java");
            File.WriteAllText(jv, "#!/bin/sh\necho \"java version \\\"$JV_VERSAO\\\"\" >&2\n");
            Process.Start("chmod", "+x \"" + jv + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", pasta + ":" + Environment.GetEnvironmentVariable("PATH"));
            JavaInfo.jvInfosJson = new JvInfos();
            JavaInfo.jvInfosJson.setJv8("100", "200", "181;199");

            Func<string, bool> versao = v =>
            {
                Environment.SetEnvironmentVariable("JV_VERSAO", v);
                return new JvAnalize().checkJavaVersionInClient();
            };
            Assert.True(versao("1.8.0_181"));
            Assert.False(versao("1.8.0_190"));
            Assert.False(versao("1.8.0_250"));
            Assert.False(versao("1.7.0_181"));
        }

        [Fact]
        public void UpdateJsonGivesTheUpdateInfoOfThisVersion()
        {
            string json = "{\"1p0\": {\"1p0\": {\"NomeExecutavel\": \"setup.exe\", \"Url\": \"http://h/setup.exe.sig\","
                + " \"UrlsDepends\": [{\"NomeExecutavel\": \"dep.exe.sig\", \"Url\": \"http://h/dep\"}],"
                + " \"Packages\": [{\"NomeExecutavel\": \"pac.zip.sig\", \"Url\": \"http://h/pac\", \"HashUrl\": \"h1\"}],"
                + " \"HashUrl\": \"h0\", \"DataLimite\": \"31/12/2026\", \"DataAtual\": \"01/12/2026\", \"IsExe\": \"True\", \"FeedbackWindow\": true}}}";
            var parser = new JsonNetExpress();

            var info = parser.ParseJSON(json);

            Assert.Equal("setup.exe", info.NomeExecutavel);
            Assert.Equal("http://h/setup.exe.sig", info.Url);
            Assert.Equal("dep.exe.sig", Assert.Single(info.UrlsDepends).Name);
            Assert.Equal("h1", Assert.Single(info.Packages).HashUrl);
            Assert.True(info.IsExe && info.FeedbackWindow);
            Assert.True(parser.testeJSON(json));
            Assert.False(parser.testeJSON("1.0"));
        }

        [Fact]
        public void JvJsonReadsAKeyFileAndAWhitelist()
        {
            var jvJson = new JvJson();

            JvChave chave = jvJson.ParseJSONJvChave(
                "{\"jvchave\": {\"Version\": \"3\", \"OpcoesJV\": \"Desligado\", \"ResetArquivoManual\": \"TRUE\", \"AccessHttpPages\": \"false\"}}", "jvchave");
            List<string> lista = jvJson.ParseJSONWlist("{\"wlist\": {\"Version\": \"1\", \"WlistExceptions\": [\"a.example\", \"b.example\"]}}");

            Assert.Equal("3", chave.Version);
            Assert.Equal((int)PropriedadeChaveEnum.DESLIGADO, chave.Opcoesjv);
            Assert.True(chave.ResetArquivoManual);
            Assert.False(chave.AccessHttpPages);
            Assert.Equal(new[] { "a.example", "b.example" }, lista);
            Assert.Null(jvJson.ParseJSONWlist("{\"wlist\": {\"Version\": \"1\"}}"));
        }

        [Fact]
        public void ObbAddressesAndSignedValues()
        {
            var config = new ConfigOBBPlus
            {
                EndSrvObb = "obb", PtSrvObb = 8080, IpLocSol = "10.0.0.1", IpReq = "10.0.0.2",
                MacLocSol = "AA", VersaoApp = "1.0", IdInstObb = "7", FlagObb = true,
            };

            Assert.Equal("obb;8080;10.0.0.1;10.0.0.2;AA;1.0;7;True;", new ValoresOBB().GetValorAss(config));
            Assert.Equal(new Uri("http://obb.com:8080/o-obb-ws"), new ValoresOBB().GetUriToAccess("obb", "8080"));
            Assert.Null(new ValoresOBB().GetUriToAccess("obb", ""));
            Assert.True(new OBBValida().validaUrlOBB("http://obb.com/o-obb-ws"));
            Assert.False(new OBBValida().validaUrlOBB("https://obb.com/o-obb-ws"));
        }
    }

    [Collection("Servico")]
    public class UsoJavaTests
    {
        [Fact]
        public void CustomJavaChangesOnlyWhenTheServiceStateDiffers()
        {
            var comm = NetExpressUpdaterComm.Instance;
            using (new ServicoAtualizacao())
            {
                UsoJava.disableCustomJava();

                Assert.True(UsoJava.openCustomJava());
                Assert.True(comm.IsJavaEmbarcadoAtivado());
                Assert.False(UsoJava.openCustomJava());
                Assert.True(UsoJava.disableCustomJava());
                Assert.False(comm.IsJavaEmbarcadoAtivado());
                Assert.False(UsoJava.disableCustomJava());

                UsoJava.openCustomJava();
                comm.AtivarPluginJavaEmbarcado();
                JavaInfo.jvChave = null;
                Assert.False(new JavaEmbarcado().habilitarJvEmbarcado());
                Assert.False(comm.IsJavaEmbarcadoAtivado());
                Assert.False(File.Exists(Path.Combine(Utils.getAppDataRoaming(), "NetExpress", "PluginJavaEmbarcado.ativado")));
            }
        }
    }
}
