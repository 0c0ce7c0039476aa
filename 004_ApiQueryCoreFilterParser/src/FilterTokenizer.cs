/*
 * Turns filter text into a stream of tokens by scanning characters left to right. A letter starts
 * a word that is matched against the keyword table or else becomes an identifier, a minus or digit
 * starts a number, a quote starts a string, and single punctuation characters come from the
 * operator table. Whitespace is skipped after each token. Each token records its start and end in
 * the source, so string tokens keep their quotes and word tokens keep their original casing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Superpower;
using Superpower.Model;
using Superpower.Parsers;
using Superpower.Tokenizers;

namespace ApiQuery.Core.FilterParser;

/// <summary>
/// Splits filter text into Superpower tokens and emits Unrecognized tokens rather than failing, so
/// the parser can report the position of a bad character. Only a string with no closing quote fails.
/// </summary>
public class FilterTokenizer : Tokenizer<FilterToken>
{
    /// <summary>
    /// Single characters that are a whole token by themselves, looked up only after the word,
    /// number and string checks.
    /// </summary>
    private readonly Dictionary<char, FilterToken> _operators = new()
    {
        { ',', FilterToken.Comma },
        { '.', FilterToken.Point },
        { '+', FilterToken.Plus },
        { '-', FilterToken.Minus },
        { '(', FilterToken.LParen },
        { ')', FilterToken.RParen },
        { '[', FilterToken.LSquareBracket },
        { ']', FilterToken.RSquareBracket }
    };

    /// <summary>
    /// Matched against the lowercased word, so AND, And and and all give the And token; any other
    /// word becomes an Identifier.
    /// </summary>
    private readonly Dictionary<string, FilterToken> _keywords = new()
    {
        { "true", FilterToken.True },
        { "false", FilterToken.False },
        { "and", FilterToken.And },
        { "or", FilterToken.Or },
        { "not", FilterToken.Not },
        { "contains", FilterToken.Contains },
        { "between", FilterToken.Between },
        { "in", FilterToken.In },
        { "eq", FilterToken.Eq },
        { "ne", FilterToken.Ne },
        { "lt", FilterToken.Lt },
        { "gt", FilterToken.Gt },
        { "le", FilterToken.Le },
        { "ge", FilterToken.Ge }
    };

    /// <summary>
    /// Chooses the quote style: false reads double-quoted strings with backslash escapes, true
    /// reads single-quoted SQL strings where two quotes stand for one; the other quote character
    /// then becomes Unrecognized.
    /// </summary>
    private bool _singleQuotedString;

    /// <summary>
    /// Ignores the tokenization state and runs the scanner below to completion, returning all
    /// results as a list.
    /// </summary>
    protected override IEnumerable<Result<FilterToken>> Tokenize(TextSpan span, TokenizationState<FilterToken> state)
    {
        return Tokenize(span).ToList();
    }

    protected override IEnumerable<Result<FilterToken>> Tokenize(TextSpan input)
    {
        var next = SkipWhiteSpace(input);
        if (!next.HasValue)
        {
            yield break;
        }

        do
        {
            // A word begins with a letter and may go on with letters, digits and underscores, so
            // "name_2" is one token but "_name" starts with an Unrecognized underscore.
            if (char.IsLetter(next.Value))
            {
                var start = next.Location;
                do
                {
                    next = next.Remainder.ConsumeChar();
                } while (next.HasValue &&
                         (char.IsLetter(next.Value) || char.IsDigit(next.Value) || next.Value == '_'));

                var value = start.Until(next.Location).ToStringValue().ToLower();

                if (_keywords.TryGetValue(value, out var token))
                {
                    yield return Result.Value(token, start, next.Location);
                }
                else
                {
                    yield return Result.Value(FilterToken.Identifier, start, next.Location);
                }
            }
            else if (next.Value == '-' || char.IsDigit(next.Value))
            {
                var number = Numerics.Decimal(next.Location);
                if (number.HasValue)
                {
                    yield return Result.Value(FilterToken.Number, next.Location, number.Remainder);
                    // ConsumeChar only peeks here: its Location is the first character after the
                    // token, where the whitespace skip below resumes.
                    next = number.Remainder.ConsumeChar();
                }
                else
                {
                    yield return Result.Value(FilterToken.Minus, next.Location, next.Remainder);
                    next = next.Remainder.ConsumeChar();
                }
            }
            else if (next.Value == '\'' && _singleQuotedString)
            {
                var quoted = QuotedString.SqlStyle(next.Location);
                // A string with no closing quote ends the token list with the failure.
                if (!quoted.HasValue)
                {
                    // The failure is cast to a token result so its position and message reach the
                    // caller, and scanning stops.
                    yield return Result.CastEmpty<string, FilterToken>(quoted);
                    yield break;
                }
                yield return Result.Value(FilterToken.QuotedString, next.Location, quoted.Remainder);
                next = quoted.Remainder.ConsumeChar();
            }
            else if (next.Value == '"' && !_singleQuotedString)
            {
                var quoted = QuotedString.CStyle(next.Location);
                if (!quoted.HasValue)
                {
                    yield return Result.CastEmpty<string, FilterToken>(quoted);
                    yield break;
                }
                yield return Result.Value(FilterToken.QuotedString, next.Location, quoted.Remainder);
                next = quoted.Remainder.ConsumeChar();
            }
            else if (_operators.TryGetValue(next.Value, out var token))
            {
                yield return Result.Value(token, next.Location, next.Remainder);
                next = next.Remainder.ConsumeChar();
            }
            else
            {
                // Any other character becomes a one-character Unrecognized token, e.g. "a @ b"
                // gives Identifier, Unrecognized, Identifier.
                yield return Result.Value(FilterToken.Unrecognized, next.Location, next.Remainder);
                next = next.Remainder.ConsumeChar();
            }

            next = SkipWhiteSpace(next.Location);
        } while (next.HasValue);
    }
}
