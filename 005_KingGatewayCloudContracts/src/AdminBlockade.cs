/*
 * Maps an integer blockade code to a readable reason text. Non-negative codes index the
 * AdministratieGeblokkeerd list, and negative codes are matched against the five public constants.
 * Any other value gets the fallback text. Many returned texts contain a {0} placeholder for the
 * administration name. GetReason leaves it unfilled, so the caller must format the result.
 */
using System.Collections.Generic;

namespace King.Gateway.CloudContracts
{
    public static class AdminBlockade
    {
        /// <summary>
        /// The error codes are negative so they never collide with list indices. GetReason only
        /// reaches these checks after the index range check has failed.
        /// </summary>
        public static int AdminNotFoundOrInaccessable = -1;
        static string AdminNotFoundText = "Administratie '{0}' is niet gevonden of niet toegankelijk";

        public static int UserHasNoAccess = -2;
        static string GebruikerMagNietInloggenText = "Gebruiker mag niet inloggen";

        public static int StoredProcedureUpdateInProgress = -3;
        static string StoredProcedureUpdateInProgressText = "Stored procedures worden momenteel geupgraded.";

        public static int DatabaseServerInaccessable = -4;
        static string DatabaseServerInaccessableText = "De King database server is momenteel niet toegankelijk.";

        public static int DatabaseLoginInvalid = -5;
        static string DatabaseLoginInvalidText = "De administratie is niet toegankelijk, deze moet waarschijnlijk nog geconverteerd worden.";

        static string OnbekendeBlokkadeText = "Onbekende blokkade";

        /// <summary>
        /// The list is checked first: 0 up to Count-1 returns that entry, so 3 gives entry 3. The
        /// five constants, set to -1 through -5, come next. Anything else, such as 23 or -6, falls
        /// through to the unknown-blockade text.
        /// </summary>
        public static string GetReason(int blokkade)
        {
            // With 23 entries the accepted range is 0..22. The bound is taken from Count, so
            // appended entries widen it without further changes.
            if (blokkade >= 0 && blokkade < AdministratieGeblokkeerd.Count)
            {
                return AdministratieGeblokkeerd[blokkade];
            }
            if (blokkade == AdminNotFoundOrInaccessable)
            {
                return AdminNotFoundText;
            }
            if (blokkade == UserHasNoAccess)
            {
                return GebruikerMagNietInloggenText;
            }
            if (blokkade == StoredProcedureUpdateInProgress)
            {
                return StoredProcedureUpdateInProgressText;
            }
            if (blokkade == DatabaseServerInaccessable)
            {
                return DatabaseServerInaccessableText;
            }
            if (blokkade == DatabaseLoginInvalid)
            {
                return DatabaseLoginInvalidText;
            }

            return OnbekendeBlokkadeText;
        }

        /// <summary>
        /// Each entry's position is its code, so entries must not be reordered or removed; only
        /// appending keeps existing codes valid. Every entry contains {0}.
        /// </summary>
        static readonly List<string> AdministratieGeblokkeerd = new List<string>()
        {
            /* 0 */    "Administratie '{0}' is niet geblokkeerd.",
            /* 1 */    "Administratie '{0}' is geblokkeerd.",
            /* 2 */    "Administratie '{0}' is geblokkeerd omdat deze wordt aangemaakt.",
            /* 3 */    "Administratie '{0}' is geblokkeerd omdat een boekjaar wordt afgesloten.",
            /* 4 */    "Administratie '{0}' is geblokkeerd omdat een boekjaar wordt verwijderd.",
            /* 5 */    "Administratie '{0}' is geblokkeerd omdat de basisvaluta wordt gewijzigd.",
            /* 6 */    "Administratie '{0}' is geblokkeerd omdat programma 'aansluiten boekjaar' actief is.",
            /* 7 */    "Administratie '{0}' is geblokkeerd omdat de Euro wordt ingesteld.",
            /* 8 */    "Administratie '{0}' is geblokkeerd omdat een of meer valuta's naar de Euro worden geconverteerd.",
            /* 9 */    "Administratie '{0}' is geblokkeerd omdat deze naar een hogere versie wordt bijgewerkt.",
            /* 10*/    "Administratie '{0}' is geblokkeerd omdat deze wordt gekopiëerd.",
            /* 11*/    "Administratie '{0}' is geblokkeerd omdat deze wordt herindexeerd.",
            /* 12*/    "Administratie '{0}' is geblokkeerd omdat deze wordt gecontroleerd.",
            /* 13*/    "Administratie '{0}' is geblokkeerd omdat een boekjaar wordt geïmporteerd.",
            /* 14*/    "Administratie '{0}' is geblokkeerd omdat er een herwaardering wordt uitgevoerd.",
            /* 15*/    "Administratie '{0}' is geblokkeerd omdat het journaal wordt hersteld.",
            /* 16*/    "Administratie '{0}' is geblokkeerd omdat de code wordt gewijzigd.",
            /* 17*/    "Administratie '{0}' is geblokkeerd omdat stamgegevens worden overgenomen.",
            /* 18*/    "Administratie '{0}' is geblokkeerd omdat deze wordt gereorganiseerd.",
            /* 19*/    "Administratie '{0}' is geblokkeerd omdat er een backup van wordt gemaakt.",
            /* 20*/    "Administratie '{0}' is geblokkeerd omdat externe toegang wordt verleend.",
            /* 21*/    "Administratie '{0}' is geblokkeerd omdat de logfile wordt verkleind.",
            /* 22*/    "Administratie '{0}' is geblokkeerd omdat de licentie is verlopen."
        };
    }
}
