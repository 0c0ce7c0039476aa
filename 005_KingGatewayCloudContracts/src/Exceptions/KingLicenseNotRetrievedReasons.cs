/*
 * An enum that names no values; its only named value is the default zero.
 */
namespace King.Gateway.CloudContracts.Exceptions
{
    public enum KingLicenseNotRetrievedReasons
    {
    }
}
