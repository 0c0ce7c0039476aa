/*
 * Checks that FilterParser turns filter text into an expression tree, and checks the SQL that tree
 * gives. Sql(string) parses the text and hands the tree to Sql(IExpression). That method runs
 * Validate with a field lookup and a parameter registrar, then reads SqlFragment. Comparison,
 * contains, and/or/not, between and in are each traced to their SQL text. Further tests cover the
 * error messages from a failed parse, the list, between and in parsers used on their own, and the
 * Tracer combinator.
 */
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
        // Every quoted value is added here. The name returned is p plus the list's new count, so
        // the first value becomes p1 and the SQL shows it as :p1.
        var parameters = new List<string>();
        expression.Validate(new ValidationContext(
            field => field == "unknown" ? null : field.ToUpper(),
            value => { parameters.Add(value); return "p" + parameters.Count; }));
        return (expression.SqlFragment, parameters);
    }

    private static (string Sql, List<string> Parameters) Sql(string filter)
    {
        // The parse error is the assertion message, so a failed parse shows why it failed.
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
        // Only the bare text goes in as a parameter, without quotes or percent signs. The
        // wildcards are joined on in SQL with ||.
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
        // Unlike a comparison, between gets no outer parentheses. Numbers stay inline, and each
        // quoted bound becomes its own parameter.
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

    [Fact]
    public void And_binds_before_or_and_each_level_gets_parentheses()
    {
        Assert.Equal("((A = 1) or ((B = 2) and (C = 3)))", Sql("a eq 1 or b eq 2 and c eq 3").Sql);
        Assert.Equal("(((A = 1) and (B = 2)) and (C = 3))", Sql("a eq 1 and b eq 2 and c eq 3").Sql);
        Assert.Equal("(((A = 1) or (B = 2)) and (C = 3))", Sql("(a eq 1 or b eq 2) and c eq 3").Sql);
        Assert.Equal("not (A = 1)", Sql("not a eq 1").Sql);
        Assert.Equal("(not (A = 1) and (B = 2))", Sql("not a eq 1 and b eq 2").Sql);
    }

    [Fact]
    public void In_takes_numeric_and_quoted_items()
    {
        var (sql, parameters) = Sql("id in (1, 2.5, \"x\")");
        Assert.Equal("ID in (1,2.50,:p1)", sql);
        Assert.Equal(new[] { "x" }, parameters);
        Assert.Equal("ID in ()", Sql("id in ()").Sql);
    }

    [Fact]
    public void Constants_and_fields()
    {
        Assert.Equal("(A = 7)", Sql("a eq 7").Sql);
        Assert.Equal("(A = 1.234)", Sql("a eq 1.234").Sql);
        Assert.Equal("(A = 0.0001)", Sql("a eq 0.0001").Sql);
        Assert.Equal("(A = -3)", Sql("a eq -3").Sql);
        Assert.Equal("((A = true) or (B = false))", Sql("a eq true or b eq false").Sql);
        // The lookup returns null for unknown, and the fragment then has no column text.
        Assert.Equal("( = 1)", Sql("unknown eq 1").Sql);
        Assert.Equal("((A = 1) and (B <> 2))", Sql("a EQ 1 AnD b Ne 2").Sql);
        Assert.Equal("(FIELD_2 = 1)", Sql("field_2 eq 1").Sql);
    }

    [Theory]
    [InlineData("a eq 1 b", "unexpected identifier `b`")]
    [InlineData("a = 1", "unexpected unrecognized `=`")]
    [InlineData("a eq 'x'", "unexpected unrecognized `'`")]
    [InlineData("a eq", "unexpected end of input")]
    [InlineData("a eq \"Jan", "unexpected end of input, expected `\"`")]
    [InlineData("", "unexpected end of input")]
    public void Errors_make_TryParse_fail(string filter, string error)
    {
        Assert.False(FilterParser.TryParse(filter, out var expression, out var message));
        Assert.Null(expression);
        Assert.Contains(error, message);
    }

    [Fact]
    public void The_list_between_and_in_parsers_on_their_own()
    {
        var tokenizer = new FilterTokenizer();
        Assert.Equal("1,:p1", Sql(FilterParser.ParseArray(tokenizer.Tokenize("(1, \"a\")"))).Sql);
        Assert.Equal("AGE between 1 and 9", Sql(FilterParser.ParseBetween(tokenizer.Tokenize("age between 1 and 9"))).Sql);
        Assert.Equal("ID in (4)", Sql(FilterParser.ParseIn(tokenizer.Tokenize("id in (4)"))).Sql);
        Assert.Throws<ParseException>(() => FilterParser.ParseIn(tokenizer.Tokenize("id eq 4")));
    }

    [Fact]
    public void Tracer_maps_a_value_and_passes_a_failure_through()
    {
        // Tracer wraps a token parser and maps its value. number is the label it is given.
        var number = Token.EqualTo(FilterToken.Number).Tracer(token => token.ToStringValue() + "!", "number");
        var tokens = new FilterTokenizer().Tokenize("12 x");
        var result = number(tokens);
        Assert.Equal("12!", result.Value);
        // Only 12 was consumed, so the remainder starts at the identifier x.
        Assert.Equal(FilterToken.Identifier, result.Remainder.ConsumeToken().Value.Kind);

        var failed = number(result.Remainder);
        Assert.False(failed.HasValue);
        // The failed parse reports the position where it started, so it consumed nothing.
        Assert.Equal(result.Remainder.Position, failed.Location.Position);
    }
}
