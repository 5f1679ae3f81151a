namespace NetExpressGecko5.UpdateNetExpress.AtualizacaoNE
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using NetExpressCommonUtils;
    using NetExpressCommonUtils.Log;
    using NetExpressCommonUtils.WebDownload;
    using NetExpressRegra;
    using NetExpressUpdaterUtil.Comm.Data;
    using NetExpressUpdaterUtil.Utils;

    /// <summary>
    /// Runs the update that the update service described: downloads its files into one folder and
    /// hands them to the updater window (NetExpressAtualizacaoExec.exe).
    /// </summary>
    class NetExpressPopupUpdate
    {
        private readonly string json;

        public NetExpressPopupUpdate(string json)
        {
            this.json = json;
        }

        public static bool testeJson(string json)
        {
            return new JsonNetExpress().testeJSON(json);
        }

        /// <summary>
        /// 0 when the updater window was started; 1 when the JSON cannot be read, 2 when a download
        /// fails, 3 when the updater window cannot be started.
        /// </summary>
        public int exibirJanela()
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "NetExpressPopupUpdate");
            log.Funcao = "exibirJanela";
            UpdateInfo info;
            try
            {
                info = new JsonNetExpress().ParseJSON(json);
            }
            catch (Exception e)
            {
                log.log("JSON de atualização inválido: " + e.Message, LorneDex.LogLevel.ERROR);
                return 1;
            }

            string pasta = Path.Combine(Utils.getTempPath(), "NetExpressAtualizacao");
            Directory.CreateDirectory(pasta);
            bool baixado = Baixar(info.Url, pasta, info.NomeExecutavel);
            foreach (UpdateInfo.InfoUrl dependencia in info.UrlsDepends)
                baixado = baixado && Baixar(dependencia.Url, pasta, dependencia.Name);
            foreach (PackageInfo pacote in info.Packages)
                baixado = baixado && Baixar(pacote.Url, pasta, pacote.Name);
            if (!baixado)
            {
                log.log("Falha ao baixar os arquivos da atualização.", LorneDex.LogLevel.ERROR);
                return 2;
            }

            InstallerData data = new InstallerData();
            data.Caminho = Path.Combine(pasta, info.NomeExecutavel);
            data.Tipo = info.IsExe ? InstallerData.ProgramType.Exe : InstallerData.ProgramType.Cscript;
            data.HasFeedbackProgress = info.FeedbackWindow;
            data.UpdateInfo = info;
            string arquivo = Path.Combine(pasta, "atualizacao.dat");
            File.WriteAllBytes(arquivo, Util.ObjectToByteArray(data));
            try
            {
                Process.Start(Path.Combine(Utils.getPathStartupApplication(), "NetExpressAtualizacaoExec.exe"), "\"" + arquivo + "\"");
            }
            catch (Exception e)
            {
                log.log("Falha ao iniciar o atualizador: " + e.Message, LorneDex.LogLevel.ERROR);
                return 3;
            }
            return 0;
        }

        private static bool Baixar(string url, string pasta, string nome)
        {
            return BravetixFileDownloader.Instance.DownloadFile(url, Path.Combine(pasta, nome));
        }
    }
}
