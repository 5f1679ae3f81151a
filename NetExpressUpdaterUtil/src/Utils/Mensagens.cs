namespace NetExpressUpdaterUtil.Utils
{
    public static class Mensagens
    {
        public const string INSTALACAO_INICIO = "Instalação iniciada";
        public const string INSTALACAO_FALHA = "Falha na instalação";
        public const string INSTALACAO_FINALIZADA = "Instalação finalizada";
    }
}
