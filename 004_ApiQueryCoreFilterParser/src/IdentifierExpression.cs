/*
 * A field reference whose SQL text is the name returned by the context's field lookup.
 */
namespace ApiQuery.Core.FilterParser;

internal record IdentifierExpression(string Name) : IExpression
{
    private string _lookedUpDbVeld;
    
    public string Run() => ToString();

    public override string ToString() => "identifier{" + Name + "}";

    public void Validate(ValidationContext validationContext)
    {
        _lookedUpDbVeld = validationContext.FieldLookup(Name);
    }

    /// <summary>
    /// Empty until Validate runs, or when the lookup returns null.
    /// </summary>
    public string SqlFragment => _lookedUpDbVeld ?? "";
}
