using System.Collections.Generic;
using ApiQuery.Core.FilterParser;
using Superpower;
using Superpower.Model;
using Superpower.Parsers;
using Xunit;

namespace King.Tests;

public class FilterParserTests
{
    // The lookup upper-cases a field and knows no field named "unknown"; parameters are numbered p1, p2, ...
    private static (string Sql, List<string> Parameters) Sql(IExpression expression)
    {
        var parameters = new List<string>();
        expression.Validate(new ValidationContext(
            field => field == "unknown" ? null : field.ToUpper(),
            value => { parameters.Add(value); return "p" + parameters.Count; }));
        return (expression.SqlFragment, parameters);
    }

    private static (string Sql, List<string> Parameters) Sql(string filter)
    {
        Assert.True(FilterParser.TryParse(filter, out var expression, out var error), error);
        return Sql(expression);
    }

    [Theory]
    [InlineData("age eq 30", "(AGE = 30)")]
    [InlineData("age ne 30", "(AGE <> 30)")]
    [InlineData("age lt 30", "(AGE < 30)")]
    [InlineData("age le 30", "(AGE <= 30)")]
    [InlineData("age gt 30", "(AGE > 30)")]
    [InlineData("age ge 30", "(AGE >= 30)")]
    public void Comparisons_become_sql_operators(string filter, string sql)
    {
        Assert.Equal(sql, Sql(filter).Sql);
    }

    [Fact]
    public void Contains_becomes_like_with_the_bare_text_as_parameter()
    {
        var (sql, parameters) = Sql("name contains \"an\"");
        Assert.Equal("(NAME like '%' || :p1 || '%')", sql);
        Assert.Equal(new[] { "an" }, parameters);
    }

    [Fact]
    public void And_joins_conditions_and_text_becomes_a_parameter()
    {
        var (sql, parameters) = Sql("name eq \"Jan\" and age gt 30");
        Assert.Equal("((NAME = :p1) and (AGE > 30))", sql);
        Assert.Equal(new[] { "Jan" }, parameters);
    }

    [Fact]
    public void Between_looks_up_its_column()
    {
        Assert.Equal("AGE between 18 and 30", Sql("age between 18 and 30").Sql);
        var (sql, parameters) = Sql("name between \"a\" and \"m\"");
        Assert.Equal("NAME between :p1 and :p2", sql);
        Assert.Equal(new[] { "a", "m" }, parameters);
    }

    [Fact]
    public void A_failure_gives_superpowers_one_line_error()
    {
        Assert.False(FilterParser.TryParse("age eq", out var expression, out var error));
        Assert.Null(expression);
        Assert.StartsWith("Syntax error", error);
        Assert.DoesNotContain("\n", error);
    }
}
