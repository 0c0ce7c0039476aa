/*
 * Turns each well-known connector directory into its folder name or its full path on disk.
 * GetDirectory anchors every path two levels above the application's base directory and builds it
 * from the names GetDirectoryName returns. Connector and WindowsService end up inside bin, while
 * Bin, Temp, Diag and Externals sit directly under that anchor. Root has no folder name of its
 * own, so it is returned as the anchor itself.
 */
using System;

namespace King.Connector.Common.FileSytem
{
    public static class ConnectorAgentWellKnownDirectoryExtensions
    {
        /// <summary>
        /// Root and any unlisted value throw NotSupportedException, so callers must never ask for
        /// the root's name.
        /// </summary>
        public static string GetDirectoryName(this ConnectorWellKnownDirectory wellKnownDirectory)
        {
            switch (wellKnownDirectory)
            {
                case ConnectorWellKnownDirectory.WindowsService:
                    return "windowsservice";

                case ConnectorWellKnownDirectory.Connector:
                    return "connector";

                case ConnectorWellKnownDirectory.Bin:
                    return "bin";

                case ConnectorWellKnownDirectory.Root:
                    throw new System.NotSupportedException("The name of the root directory is not defined");

                case ConnectorWellKnownDirectory.Temp:
                    return "temp";

                case ConnectorWellKnownDirectory.Diag:
                    return "diag";

                case ConnectorWellKnownDirectory.Externals:
                    return "externals";

                default:
                    throw new NotSupportedException($"Unexpected well known directory: '{wellKnownDirectory}'");
            }
        }

        public static string GetDirectory(this ConnectorWellKnownDirectory wellKnownDirectory)
        {
            // For example, a base directory of C:\app\bin\connector gives C:\app as the anchor
            // that every case below builds on.
            var ecDir = new System.IO.DirectoryInfo(AppContext.BaseDirectory).Parent.Parent.FullName;
            switch (wellKnownDirectory)
            {
                case ConnectorWellKnownDirectory.Connector:
                    // Nests inside bin using both folder names, so the example anchor gives
                    // C:\app\bin\connector.
                    return System.IO.Path.Combine(ecDir, ConnectorWellKnownDirectory.Bin.GetDirectoryName(), ConnectorWellKnownDirectory.Connector.GetDirectoryName());

                case ConnectorWellKnownDirectory.Bin:
                    return System.IO.Path.Combine(ecDir, wellKnownDirectory.GetDirectoryName());

                case ConnectorWellKnownDirectory.WindowsService:
                    return System.IO.Path.Combine(ecDir, ConnectorWellKnownDirectory.Bin.GetDirectoryName(), ConnectorWellKnownDirectory.WindowsService.GetDirectoryName());

                case ConnectorWellKnownDirectory.Root:
                    return ecDir;

                case ConnectorWellKnownDirectory.Temp:
                    return System.IO.Path.Combine(ecDir, wellKnownDirectory.GetDirectoryName());

                case ConnectorWellKnownDirectory.Diag:
                    return System.IO.Path.Combine(ecDir, wellKnownDirectory.GetDirectoryName());

                case ConnectorWellKnownDirectory.Externals:
                    return System.IO.Path.Combine(ecDir, wellKnownDirectory.GetDirectoryName());

                default:
                    throw new NotSupportedException($"Unexpected well known directory: '{wellKnownDirectory}'");
            }
        }
    }
}
