namespace King.Connector.Common.FileSytem
{
    /// <summary>
    /// The folders of a connector installation; see ConnectorAgentWellKnownDirectoryExtensions.
    /// </summary>
    public enum ConnectorWellKnownDirectory
    {
        Root,
        Bin,
        Connector,
        WindowsService,
        Temp,
        Diag,
        Externals
    }
}
