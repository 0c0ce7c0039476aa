namespace ApiQuery.Core.FilterParser;

/// <summary>
/// A node of the parsed filter tree. Validate must run before SqlFragment is read.
/// </summary>
public interface IExpression
{
    string Run();

    void Validate(ValidationContext validationContext);

    string SqlFragment { get; }
}
