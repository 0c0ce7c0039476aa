/*
 * Defines two filter tree nodes: an operator applied to two subexpressions, and a between test on
 * a named field. Validate walks the children first; BetweenExpression also stores the column name
 * that the context's FieldLookup returns. Its SqlFragment reads that stored name, so Validate must
 * run first. Run and ToString print the tree as nested text such as eq{lhs, rhs}.
 */
namespace ApiQuery.Core.FilterParser;

internal record BinaryExpression(OperatorType Operator, IExpression Lhs, IExpression Rhs) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"{Operator.ToString().ToLower()}{{{Lhs}, {Rhs}}}";

    public void Validate(ValidationContext validationContext)
    {
        Lhs.Validate(validationContext);
        Rhs.Validate(validationContext);
    }

    /// <summary>
    /// Adds no parentheses of its own; FilterParser wraps each condition and each and/or level.
    /// </summary>
    public string SqlFragment => Operator switch
    {
        OperatorType.Contains => Lhs.SqlFragment + " like '%' || " + Rhs.SqlFragment + " || '%'",
        _ => Lhs.SqlFragment + " " + SqlOperator + " " + Rhs.SqlFragment
    };

    /// <summary>
    /// And and Or map here as well, so a logical node renders as lhs and rhs. In, Between and Comma
    /// reach the throw.
    /// </summary>
    private string SqlOperator => Operator switch
    {
        OperatorType.Eq => "=",
        OperatorType.Ne => "<>",
        OperatorType.Lt => "<",
        OperatorType.Le => "<=",
        OperatorType.Gt => ">",
        OperatorType.Ge => ">=",
        OperatorType.And => "and",
        OperatorType.Or => "or",
        _ => throw new System.NotSupportedException($"Operator {Operator} is not a binary operator")
    };
}

// --

internal record BetweenExpression(string Identifier, IExpression From, IExpression To) : IExpression
{
    private string _lookedUpDbVeld;

    public string Run() => ToString();

    public override string ToString() => $"between({Identifier}, {From}, {To})";

    public void Validate(ValidationContext validationContext)
    {
        // Keeps the column name that FieldLookup gives for Identifier; the From and To operands
        // are validated after it.
        _lookedUpDbVeld = validationContext.FieldLookup(Identifier);
        From.Validate(validationContext);
        To.Validate(validationContext);
    }

    public string SqlFragment => _lookedUpDbVeld + " between " + From.SqlFragment + " and " + To.SqlFragment;
}
