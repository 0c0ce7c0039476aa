/*
 * A class with no members, so an instance carries no data.
 */
namespace King.Gateway.CloudContracts.BocasCommands
{
    public class AdminDescriptor
    {
    }
}
