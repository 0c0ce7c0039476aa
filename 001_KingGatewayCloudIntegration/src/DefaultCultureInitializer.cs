/*
 * Sets en-US as both the formatting and UI culture, as the application-domain default for threads
 * and on the calling thread itself, so formatted numbers and dates do not depend on the machine's
 * locale.
 */
using System.Globalization;
using System.Threading;

namespace King.Gateway.CloudIntegration
{
    public static class DefaultCultureInitializer
    {
        public static void SetCultures()
        {
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en-US");
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }
    }
}
