namespace King.Gateway.CloudContracts.Models
{
    /// <summary>
    /// Writes AsText, not the bracketed ToString.
    /// </summary>
    public class ReleaseRangeConverters : TextTypeConverter<ReleaseRange>
    {
        protected override ReleaseRange FromText(string text) => new ReleaseRange(text);

        protected override string ToText(ReleaseRange value) => value.AsText;
    }
}
