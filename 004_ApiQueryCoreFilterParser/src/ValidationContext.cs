/*
 * Carries the callbacks that nodes use during validation: one maps a filter field name to its
 * database field, one registers a text value and returns its parameter name.
 */
using System;
using System.Text;

namespace ApiQuery.Core.FilterParser;

public struct ValidationContext
{
    public ValidationContext(Func<string, string> fieldLookup, Func<string, string> createParameter, StringBuilder failures)
    {
        FieldLookup = fieldLookup;
        CreateParameter = createParameter;
        Failures = failures;
    }

    public ValidationContext(Func<string, string> fieldLookup, Func<string, string> createParameter)
    {
        FieldLookup = fieldLookup;
        CreateParameter = createParameter;
        // Failures is null when the context is built this way.
        Failures = null;
    }
    
    public Func<string, string> FieldLookup { get; }
    
    public Func<string, string> CreateParameter { get; }
    
    public StringBuilder Failures { get; }
}
