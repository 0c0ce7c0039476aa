/*
 * Minimal object holding only an online flag, false by default.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public class Pong
    {
        public bool IsOnline { get; set; }
    }
}
