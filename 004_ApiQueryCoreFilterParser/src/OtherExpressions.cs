/*
 * Composite filter nodes that wrap other nodes. Each Validate passes the same context down to its
 * children, and each SqlFragment builds its text from the children's fragments, so the tree must
 * be validated before fragments are read. The text covers negation, parentheses, comma-joined
 * value lists and a field-in-list test.
 */
using System.Linq;

namespace ApiQuery.Core.FilterParser;

internal record NotExpression(IExpression Value) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"not{{{Value}}}";

    public void Validate(ValidationContext validationContext)
    {
        Value.Validate(validationContext);
    }

    public string SqlFragment => "not " + Value.SqlFragment;
}

// --

internal record NumericArrayExpression(IExpression[] Value) : IExpression
{
    public string Run() => ToString();

    /// <summary>
    /// Both list kinds print only the item count, e.g. "in(3 items)", not the items themselves.
    /// </summary>
    public override string ToString() => $"in({Value.Length} items)";

    public void Validate(ValidationContext validationContext)
    {
        foreach (var ex in Value)
        {
            ex.Validate(validationContext);
        }
    }

    public string SqlFragment
    {
        get
        {
            var fragments = Value.Select(e => e.SqlFragment);
            // Items are joined with a bare comma, e.g. 5, 1.5 and 2 give "5,1.50,2".
            return string.Join(',', fragments);
        }
    }
}

// --

internal record TextualArrayExpression(IExpression[] Value) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"in({Value.Length} items)";

    public void Validate(ValidationContext validationContext)
    {
        foreach (var ex in Value)
        {
            ex.Validate(validationContext);
        }
    }

    public string SqlFragment
    {
        get
        {
            var fragments = Value.Select(e => e.SqlFragment);
            return string.Join(',', fragments);
        }
    }
}

// --

internal record ParenthesisExpression(IExpression Value) : IExpression
{
    public string Run() => ToString();

    public override string ToString() => $"(){{{Value}}}";

    public void Validate(ValidationContext validationContext)
    {
        Value.Validate(validationContext);
    }

    public string SqlFragment => "(" + Value.SqlFragment + ")";
}

// --

internal record InExpression(string Identifier, IExpression Value) : IExpression
{
    private string _lookedUpDbVeld;
    
    public string Run() => ToString();

    public override string ToString() => $"in({Identifier}, {Value} items)";

    public void Validate(ValidationContext validationContext)
    {
        // The field name is resolved before the list and kept for SqlFragment; e.g. a field mapped
        // to col with items 1 and 2 gives "col in (1,2)".
        _lookedUpDbVeld = validationContext.FieldLookup(Identifier);
        Value.Validate(validationContext);
    }

    public string SqlFragment => _lookedUpDbVeld + " in (" + Value.SqlFragment + ")";
}
