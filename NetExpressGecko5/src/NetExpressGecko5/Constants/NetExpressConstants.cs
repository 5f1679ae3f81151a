namespace NetExpressGecko5.Constants
{
    static class NetExpressConstants
    {
        public const string TEXTO_ATUALIZACAO_NE = "Há uma nova versão do NetExpress. Deseja atualizar agora?";
        public const string TEXTO_BOTAO_ATUALIZAR = "Atualizar";
    }
}
