/*
 * NotDefined, value zero, is its only named value; the tests cast 1 to this type.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public enum ParameterRole
    {
        NotDefined
    }
}
