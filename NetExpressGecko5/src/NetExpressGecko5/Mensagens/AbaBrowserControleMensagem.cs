namespace NetExpressGecko5.Mensagens
{
    static class AbaBrowserControleMensagem
    {
        public const string TAB_HEADER = "Nova aba";
        public const string LIMITE1 = "O limite de abas abertas foi atingido.";
        public const string PERGUNTA1 = "Deseja fechar a aba \"{0}\"?";
        public const string TITULO_PERGUNTA1 = "Fechar aba";
    }
}
