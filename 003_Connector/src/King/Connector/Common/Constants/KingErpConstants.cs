/*
 * Exposes one shared KingAdminCode, built from the name "QSysteem", under a nested Databases
 * class.
 */
using King.Gateway.CloudIntegration.Domain;

namespace King.Connector.Common.Constants
{
    public static class KINGErpConstants
    {
        public class Databases
        {
            public static KingAdminCode QSysteem = new KingAdminCode("QSysteem");
        }
    }
}
