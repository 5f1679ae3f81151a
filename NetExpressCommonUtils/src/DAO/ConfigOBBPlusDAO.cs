using NetExpressCommonUtils.Entidade;

namespace NetExpressCommonUtils.DAO
{
    /// <summary>
    /// The OBB settings handed to the repository to be saved.
    /// </summary>
    public class ConfigOBBPlusDAO
    {
        public ConfigOBBPlusDAO(ConfigOBBPlus configOBBPlus)
        {
            ConfigOBBPlus = configOBBPlus;
        }

        public ConfigOBBPlus ConfigOBBPlus { get; private set; }
    }
}
