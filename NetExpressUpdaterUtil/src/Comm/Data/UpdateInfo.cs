using System;
using System.Collections.Generic;

namespace NetExpressUpdaterUtil.Comm.Data
{
    [Serializable]
    public class UpdateInfo
    {
        [Serializable]
        public class InfoUrl
        {
            public string Name { get; set; }
            public string Url { get; set; }
        }

        public string NomeExecutavel { get; set; }
        public string Url { get; set; }
        public string DataAtual { get; set; }
        public string DataLimite { get; set; }
        public List<InfoUrl> UrlsDepends { get; set; } = new List<InfoUrl>();
        public List<PackageInfo> Packages { get; set; } = new List<PackageInfo>();
        public string HashAtualizador { get; set; }
        public bool IsExe { get; set; }
        public bool FeedbackWindow { get; set; }
    }

    [Serializable]
    public class PackageInfo
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string HashUrl { get; set; }
    }
}
