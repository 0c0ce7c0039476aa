/*
 * Command naming a file to move, its target location and an integer choice for when the target
 * already exists.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public class MoveFileOnProxyCommand : IProxyCommand
    {
        string IProxyCommand.Name => nameof(MoveFileOnProxyCommand);

        public string FileToMove { get; set; }

        public string TargetLocationForFile { get; set; }

        public int ActionWhenTargetLocationAlreadyExists { get; set; }
    }
}
