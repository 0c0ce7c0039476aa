// Example: a filter from the command line, e.g. name eq "Jan" and (age ge 18 or city in ("Utrecht", "Delft")),
// parsed to a tree and turned into an SQL fragment with parameters.
using System;
using System.Collections.Generic;
using ApiQuery.Core.FilterParser;

if (!FilterParser.TryParse(string.Join(" ", args), out var expression, out var error))
{
    Console.WriteLine(error);
    return 1;
}

var columns = new Dictionary<string, string> { ["name"] = "klant.naam", ["age"] = "klant.leeftijd", ["city"] = "klant.plaats" };
var parameters = new List<(string Name, string Value)>();
expression.Validate(new ValidationContext(
    field => columns.GetValueOrDefault(field),
    value =>
    {
        parameters.Add(("p" + (parameters.Count + 1), value));
        return parameters[^1].Name;
    }));

Console.WriteLine("Tree: " + expression.Run());
Console.WriteLine("SQL:  " + expression.SqlFragment);
foreach (var (name, value) in parameters)
{
    Console.WriteLine($"      :{name} = {value}");
}
return 0;
