using System.Globalization;

namespace ApiQuery.Core.FilterParser;

internal record NumericConstantExpression(decimal Value) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"numericconst{{{Value}}}";

    public void Validate(ValidationContext validationContext)
    {
    }

    /// <summary>
    /// Whole numbers print without decimals, for example 5 becomes "5". Others print with at least
    /// two places and all their digits, with invariant culture, for example 1.5 becomes "1.50" and
    /// 1.234 stays "1.234".
    /// </summary>
    public string SqlFragment => Value % 1 == 0
        ? Value.ToString("0", CultureInfo.InvariantCulture)
        : Value.ToString("0.00##########################", CultureInfo.InvariantCulture);
}

// --

internal record BooleanConstantExpression(bool Value) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"booleanconst{{{Value}}}";
    
    public void Validate(ValidationContext validationContext)
    {
    }

    /// <summary>
    /// Emits an SQL boolean literal instead of a parameter.
    /// </summary>
    public string SqlFragment => Value ? "true" : "false";
}
