using System;

namespace NetExpressUpdaterUtil.Comm.Data
{
    /// <summary>
    /// One installation handed to the updater service: the package path, the identity its statuses
    /// carry, and how it is run.
    /// </summary>
    [Serializable]
    public class InstallerData
    {
        public enum ProgramType
        {
            ClientAgent, Cscript, Exe
        }

        public string Caminho { get; set; }
        public int Identity { get; set; }
        public ProgramType Tipo { get; set; }
        public UpdateInfo UpdateInfo { get; set; }
        public bool HasFeedbackProgress { get; set; }
        public string Argumentos { get; set; }
        public int TempoParaEsperar { get; set; }
    }
}
