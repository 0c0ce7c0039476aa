/*
 * Debug wrappers for Superpower token parsers. Tracer and Tracer2 behave the same: each time the
 * wrapped parser runs, successful or not, they write "Rule: " plus the rule name to the console,
 * then map a success through selector. A null rule prints as "?". A success reports a value
 * spanning from the original input to the inner parser's remainder.
 */
using Superpower.Model;
using Superpower;
using System;

namespace ApiQuery.Core.FilterParser
{
    public static class MyCombinators
    {
        public static TokenListParser<TKind, U> Tracer2<TKind, T, U>(
            this TokenListParser<TKind, T> parser,
            Func<T, U> selector,
            string rule)
        {
            if (parser == null)
                throw new ArgumentNullException(nameof(parser));

            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            if (rule == null)
                rule = "?";

            // The null checks above run once, when the wrapper is built; the lambda below runs,
            // and prints, on every parse attempt, including attempts that an enclosing alternative
            // later abandons.
            return input =>
            {
                Console.WriteLine("Rule: " + rule);
                var result = parser(input);
                // CastEmpty keeps the inner failure's position and message, changing only the
                // result type.
                if (!result.HasValue) return TokenListParserResult.CastEmpty<TKind, T, U>(result);

                var value = result.Value;
                return TokenListParserResult.Value(selector(value), input, result.Remainder);
            };
        }

        public static TokenListParser<TKind, U> Tracer<TKind, T, U>(
            this TokenListParser<TKind, T> parser,
            Func<T, U> selector,
            string rule)
        {
            if (parser == null)
                throw new ArgumentNullException(nameof(parser));

            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            if (rule == null)
                rule = "?";

            return input =>
            {
                Console.WriteLine("Rule: " + rule);
                var result = parser(input);
                if (!result.HasValue) return TokenListParserResult.CastEmpty<TKind, T, U>(result);

                return TokenListParserResult.Value(selector(result.Value), input, result.Remainder);
            };
        }
    }
}
