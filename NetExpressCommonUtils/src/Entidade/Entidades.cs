namespace NetExpressCommonUtils.Entidade
{
    /// <summary>
    /// An allowed domain; Id 0 stands for "none".
    /// </summary>
    public class Dominio
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>
    /// The favourite page; Id 0 stands for "none".
    /// </summary>
    public class Favorito
    {
        public int Id { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// The OBB service's settings and their signature (Ass); Id 0 stands for "none".
    /// </summary>
    public class ConfigOBBPlus
    {
        public int Id { get; set; }
        public string EndSrvObb { get; set; }
        public int PtSrvObb { get; set; }
        public string IpLocSol { get; set; }
        public string IpReq { get; set; }
        public string MacLocSol { get; set; }
        public string VersaoApp { get; set; }
        public string IdInstObb { get; set; }
        public bool FlagObb { get; set; }
        public string Ass { get; set; }
    }
}
