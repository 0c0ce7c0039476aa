namespace King.Gateway.CloudContracts.Models
{
    /// <summary>
    /// Reads through the checking constructor, so an invalid licence number fails as it does.
    /// </summary>
    public class LicentieNummerConverters : TextTypeConverter<LicentieNummer>
    {
        protected override LicentieNummer FromText(string text) => new LicentieNummer(text);

        protected override string ToText(LicentieNummer value) => value.ToString();
    }
}
