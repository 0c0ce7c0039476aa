using Superpower.Model;

namespace ApiQuery.Core.FilterParser;

public static class TokenListParserResultExtensions
{
    /// <summary>
    /// Superpower's one-line description of the result, e.g. "Syntax error (line 1, column 3): unexpected …".
    /// </summary>
    public static string ToLineString<TKind, T>(this TokenListParserResult<TKind, T> result) => result.ToString();
}
