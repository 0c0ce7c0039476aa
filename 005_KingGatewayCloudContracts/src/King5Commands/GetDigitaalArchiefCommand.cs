namespace King.Gateway.CloudContracts.King5Commands
{
    public class GetDigitaalArchiefCommand : IProxyCommand
    {
        /// <summary>
        /// The official name of this command.
        /// </summary>
        string IProxyCommand.Name => nameof(GetDigitaalArchiefCommand);
        public int DigitaalArchiefId { get; set; }
        public string? AdminCode { get; set; }

    


    }
}
