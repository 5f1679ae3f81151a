namespace App
{
    using System;
    using System.Windows;
    using LorneDex;
    using NetExpressCommonUtils.Log;
    using NetExpressCore;
    using NetExpressGecko5.SplashScreen;
    using NetExpressRegra;

    /// <summary>
    /// The browser's start: the start-up steps in the order that they feed each other, then the
    /// main window. What escapes a step is logged and the start goes on.
    /// </summary>
    class Program : Application
    {
        [STAThread]
        static void Main()
        {
            Program program = new Program();
            program.RunStartupSteps();
            program.Run(new MenuPrincipal());
        }

        void RunStartupSteps()
        {
            RunStep("SecurityComponentInstaller", () => new SecurityComponentInstaller().InstallSecurityComponent());
            RunStep("DownloadDependences", () => {
                DownloadDependences downloads = new DownloadDependences();
                downloads.downloadDominioDependence();
                downloads.downloadJsonsJavaEmbarcado();
            });
            RunStep("DomainXmlProcessor", () => {
                DomainXmlProcessor domains = new DomainXmlProcessor();
                domains.VerifyValidatorCertificate();
                domains.ProcessDomainXml();
            });
            RunStep("JavaEmbarcado", () => {
                JavaEmbarcado java = new JavaEmbarcado();
                java.iniciarProcessamentoParaJavaEmbarcado();
                java.habilitarJvEmbarcado();
            });
            RunStep("FavoriteLoader", () => new FavoriteLoader().LoadFavorite());
            RunStep("ObbPlusConfigLoader", () => new ObbPlusConfigLoader().LoadObbPlusConfig());
            RunStep("UpdateChecker", () => new UpdateChecker().RunUpdateProcess());
            RunStep("WindowManager", () => new WindowManager());
        }

        static void RunStep(string step, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "Program");
                log.Funcao = "RunStartupSteps";
                log.log("Falha na etapa " + step, LogLevel.ERROR, e);
            }
        }
    }
}
