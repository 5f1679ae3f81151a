namespace NetExpressGecko5.NetExpressGecko
{
    public delegate void NovaAbaRequeridaHandler(object sender, System.EventArgs e);
}
