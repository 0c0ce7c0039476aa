/*
 * A quoted text literal that is sent to SQL as a named parameter rather than inline text.
 */
namespace ApiQuery.Core.FilterParser;

internal record TextConstantExpression(string Value) : IExpression
{
    private string _parameterName;
    
    /// <summary>
    /// Drops the first and last characters, the quotes kept in the token.
    /// </summary>
    private string strippedValue => Value.Substring(1, Value.Length - 2);

    public string Run() => ToString();

    public override string ToString() => "textconst{" + strippedValue + "}";

    public void Validate(ValidationContext validationContext)
    {
        _parameterName = validationContext.CreateParameter(strippedValue);
    }

    /// <summary>
    /// Gives ":" plus the created parameter name.
    /// </summary>
    public string SqlFragment => ':' + _parameterName;
}
