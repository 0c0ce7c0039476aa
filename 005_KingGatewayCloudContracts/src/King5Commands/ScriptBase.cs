/*
 * Abstract base whose subclasses each supply a NamedScript through Script().
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public abstract class ScriptBase
    {
        public abstract NamedScript Script();
    }
}
