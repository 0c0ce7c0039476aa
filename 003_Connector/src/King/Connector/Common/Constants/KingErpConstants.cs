using King.Gateway.CloudIntegration.Domain;

namespace King.Connector.Common.Constants
{
    public static class KINGErpConstants
    {
        public class Databases
        {
            /// <summary>
            /// One KingAdminCode instance for QSysteem, shared across the whole process.
            /// </summary>
            public static King.Gateway.CloudIntegration.Domain.KingAdminCode QSysteem = new King.Gateway.CloudIntegration.Domain.KingAdminCode("QSysteem");
        }
    }
}
