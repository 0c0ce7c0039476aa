/*
 * Turns a filter string into an IExpression tree. FilterTokenizer first splits the text into
 * FilterToken values, and a grammar of Superpower token parsers held in static fields then builds
 * nodes through the private Make helpers. Precedence comes from layering: Factor covers single
 * comparisons, in and between conditions, not and bracketed groups; Term joins Factors with and;
 * Logical joins Terms with or; Lambda requires that every token is consumed. TryParse is the
 * string entry point and reports errors through out parameters, while the other public methods run
 * one rule on a token list the caller already has.
 */
using Superpower;
using Superpower.Model;
using Superpower.Parsers;
using System;

namespace ApiQuery.Core.FilterParser
{
    public class FilterParser
    {
        #region makeMethods

        private static IExpression MakeBooleanConstant(bool constant)
        {
            return new BooleanConstantExpression(constant);
        }

        private static IExpression MakeNumericConstant(decimal constant)
        {
            return new NumericConstantExpression(constant);
        }

        private static IExpression MakeTextConstant(string constant)
        {
            return new TextConstantExpression(constant);
        }

        private static IExpression MakeIdentifier(string identifier)
        {
            return new IdentifierExpression(identifier);
        }

        private static IExpression MakeNegate(IExpression factor)
        {
            return new NotExpression(factor);
        }
        private static IExpression MakeNumericArray(IExpression[] factor)
        {
            return new NumericArrayExpression(factor);
        }
        private static IExpression MakeTextualArray(IExpression[] factor)
        {
            return new TextualArrayExpression(factor);
        }

        private static IExpression MakeIn(string identifier, IExpression factor)
        {
            return new InExpression(identifier, factor);
        }

        /// <summary>
        /// van and tot are stored in that order as the two bounds that BetweenCondition reads on
        /// either side of its And token.
        /// </summary>
        private static IExpression MakeBetween(string identifier, IExpression van, IExpression tot)
        {
            return new BetweenExpression(identifier, van, tot);
        }

        /// <summary>
        /// Wraps factor in a ParenthesisExpression unless it already is one, so nested groups such
        /// as ((a Eq 1)) keep a single wrapper. And/or nodes from MakeLogicalBinary are already
        /// wrapped, so they also pass through unchanged.
        /// </summary>
        private static IExpression MakeParenthesis(IExpression factor)
        {
            if (!(factor is ParenthesisExpression))
            {
                return new ParenthesisExpression(factor);
            }
            return factor;
        }

        private static IExpression MakeBinary(OperatorType operatorType, IExpression lhs, IExpression rhs)
        {
            return new BinaryExpression(operatorType, lhs, rhs);
        }

        /// <summary>
        /// Unlike MakeBinary, every and/or node is wrapped in a ParenthesisExpression, so a and b
        /// or c becomes Paren(Or(Paren(And(a, b)), c)).
        /// </summary>
        private static IExpression MakeLogicalBinary(OperatorType operatorType, IExpression lhs, IExpression rhs)
        {
            return new ParenthesisExpression(new BinaryExpression(operatorType, lhs, rhs));
        }
        #endregion

        /// <summary>
        /// Matches exactly one token of kind op and yields opType in its place, dropping the token
        /// text.
        /// </summary>
        private static TokenListParser<FilterToken, OperatorType> Operator(FilterToken op, OperatorType opType)
           => Token.EqualTo(op).Value(opType);

        /// <summary>
        /// One tokenizer instance shared by every TryParse call.
        /// </summary>
        private static FilterTokenizer _tokenizer = new FilterTokenizer();


        #region Operators
        /// <summary>
        /// Each comparison parser maps its token to the matching OperatorType; Condition tries them
        /// in the order Eq, Ne, Lt, Le, Gt, Ge, Contains.
        /// </summary>
        private static readonly TokenListParser<FilterToken, OperatorType> Equal = Operator(FilterToken.Eq, OperatorType.Eq);
        private static readonly TokenListParser<FilterToken, OperatorType> NotEqual = Operator(FilterToken.Ne, OperatorType.Ne);
        private static readonly TokenListParser<FilterToken, OperatorType> LessThan = Operator(FilterToken.Lt, OperatorType.Lt);
        private static readonly TokenListParser<FilterToken, OperatorType> LessThanOrEqual = Operator(FilterToken.Le, OperatorType.Le);
        private static readonly TokenListParser<FilterToken, OperatorType> GreaterThan = Operator(FilterToken.Gt, OperatorType.Gt);
        private static readonly TokenListParser<FilterToken, OperatorType> GreaterThanOrEqual = Operator(FilterToken.Ge, OperatorType.Ge);

        private static readonly TokenListParser<FilterToken, OperatorType> Contains = Operator(FilterToken.Contains, OperatorType.Contains);
        private static readonly TokenListParser<FilterToken, OperatorType> In = Operator(FilterToken.In, OperatorType.In);
        private static readonly TokenListParser<FilterToken, OperatorType> Between = Operator(FilterToken.Between, OperatorType.Between);

        private static readonly TokenListParser<FilterToken, OperatorType> And = Operator(FilterToken.And, OperatorType.And);
        private static readonly TokenListParser<FilterToken, OperatorType> Or = Operator(FilterToken.Or, OperatorType.Or);

        private static readonly TokenListParser<FilterToken, OperatorType> Comma = Operator(FilterToken.Comma, OperatorType.Comma);
        #endregion

        #region Constants

        private static readonly TokenListParser<FilterToken, IExpression> NumericConstant_Poging = Parse.OneOf(

            Parse.Sequence(
                Token.EqualTo(FilterToken.Minus),
                Token.EqualTo(FilterToken.Number),
                Token.EqualTo(FilterToken.Point),
                Token.EqualTo(FilterToken.Number))
            .Select(n => MakeNumericConstant((Int32.Parse(n.Item2.ToStringValue())))),

            Parse.Sequence(
                Token.EqualTo(FilterToken.Minus),
                Token.EqualTo(FilterToken.Number))
            .Select(n => MakeNumericConstant((Int32.Parse(n.Item2.ToStringValue())))),

            Parse.Sequence(
                Token.EqualTo(FilterToken.Number),
                Token.EqualTo(FilterToken.Point),
                Token.EqualTo(FilterToken.Number))
            .Select(n => MakeNumericConstant((Int32.Parse(n.Item2.ToStringValue())))),

            (from n in Token.EqualTo(FilterToken.Number)
             select MakeNumericConstant((Int32.Parse(n.ToStringValue())))))

            .Named("numericconstant");

        /// <summary>
        /// Reads the text of a single Number token as a decimal through Numerics.DecimalDecimal and
        /// wraps it in a NumericConstantExpression.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> NumericConstant =

            (from n in Token.EqualTo(FilterToken.Number).Apply(Numerics.DecimalDecimal)
             select MakeNumericConstant(n))

            .Named("numericconstant");

        /// <summary>
        /// The whole span text of the QuotedString token becomes the constant; nothing here strips
        /// or unescapes it.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> TextualConstant =
            (from input in Token.EqualTo(FilterToken.QuotedString)
             select MakeTextConstant(input.ToStringValue()))
            .Named("textualconstant");


        /// <summary>
        /// Only the True and False tokens form a boolean constant.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> BooleanConstant = Parse.OneOf(

             (from be in Token.EqualTo(FilterToken.True)
              select MakeBooleanConstant(true)),

             (from bf in Token.EqualTo(FilterToken.False)
              select MakeBooleanConstant(false))
             ).Named("booleanconstant");


        #endregion

        #region identifier

        private static readonly TokenListParser<FilterToken, IExpression> Identifier = (from n in Token.EqualTo(FilterToken.Identifier)
                                                                                        select MakeIdentifier(n.ToStringValue())).Named("identifier");

        #endregion

        /// <summary>
        /// Operand of a comparison. Each alternative starts from a different token kind and reads
        /// just that one token, so at most one of them can match at a given position.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> ConstantOrIdentifier =
            Parse.OneOf(BooleanConstant, NumericConstant, TextualConstant, Identifier).Named("constant or identifier");


        #region ContainsWhereIn
        /// <summary>
        /// Parses LParen, items separated by Comma, then RParen, where each item may be numeric or
        /// textual in any mix. The collected items always become a NumericArrayExpression, even
        /// when every item is a quoted string.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> NumericTextualItemsArray = (from begin in Token.EqualTo(FilterToken.LParen)
                                                                                                      from values in Superpower.Combinators.ManyDelimitedBy(
                                                                                                          Parse.Ref(() => Parse.OneOf(NumericConstant, TextualConstant)),
                                                                                                          Token.EqualTo(FilterToken.Comma),
                                                                                                          Token.EqualTo(FilterToken.RParen)).Select(MakeNumericArray)
                                                                                                      select values);

        /// <summary>
        /// Same shape as NumericTextualItemsArray, but only quoted strings are accepted and the
        /// result is a TextualArrayExpression.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> TextualArray = (from begin in Token.EqualTo(FilterToken.LParen)
                                                                                          from values in Superpower.Combinators.ManyDelimitedBy(
                                                                                              Parse.Ref(() => TextualConstant),
                                                                                              Token.EqualTo(FilterToken.Comma),
                                                                                              Token.EqualTo(FilterToken.RParen)).Select(MakeTextualArray)
                                                                                          select values);



        /// <summary>
        /// The And token between the bounds belongs to this rule, so in x between 1 and 5 and y Eq
        /// 2 it consumes x between 1 and 5, and the Term chain joins the rest with and. Each bound
        /// may be numeric or textual on its own.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> BetweenCondition =
            (from seq in Parse.Sequence(
                Token.EqualTo(FilterToken.Identifier),
                Token.EqualTo(FilterToken.Between),
                Parse.OneOf(NumericConstant, TextualConstant),
                Token.EqualTo(FilterToken.And),
                Parse.OneOf(NumericConstant, TextualConstant)
            )

             select MakeBetween(seq.Item1.ToStringValue(), seq.Item3, seq.Item5)
             );


        /// <summary>
        /// Only the identifier text and the parsed list are kept; the In token itself is discarded.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> InCondition =
            (from seq in Parse.Sequence
            (
                Token.EqualTo(FilterToken.Identifier),
                Token.EqualTo(FilterToken.In),
                NumericTextualItemsArray
            )
             select MakeIn(seq.Item1.ToStringValue(), seq.Item3)
             );
        #endregion


        #region Conditions
        private static readonly TokenListParser<FilterToken, IExpression> Condition_old = Parse.Chain(
            Equal.Or(NotEqual).Or(LessThan).Or(LessThanOrEqual).Or(GreaterThan).Or(GreaterThanOrEqual).Or(Contains),
            ConstantOrIdentifier,
            MakeBinary)
            .Named("condition");

        /// <summary>
        /// One comparison: operand, one comparison operator, operand, built into a
        /// BinaryExpression. A constant may stand on the left. No second operator is read, so a Eq
        /// b Eq c stops after b, and Lambda's end check then rejects the leftover tokens.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> Condition = ConstantOrIdentifier.Then(lhs =>
                                                                                     Equal.Or(NotEqual).Or(LessThan).Or(LessThanOrEqual).Or(GreaterThan).Or(GreaterThanOrEqual).Or(Contains)
                                                                                     .Then(op => ConstantOrIdentifier.Select(rhs => MakeBinary(op, lhs, rhs)))
                                                                                      )
                                                                                      .Named("condition");




        /// <summary>
        /// Try on the in and between rules lets OneOf rewind past the identifier they consumed when
        /// the next token is not In or Between. Condition can then read that same identifier;
        /// without Try, a plain x Eq 1 would fail right after x. Not applies to the next Factor
        /// recursively, so not not a Eq 1 nests two NotExpressions. Factor and Logical are reached
        /// through Parse.Ref because those fields are still null while this initialiser runs.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> Factor = Parse.OneOf
                                                                                    (
                                                                                      InCondition.Try(),
                                                                                      BetweenCondition.Try(),
                                                                                      Condition.Select(MakeParenthesis),
                                                                                      Token.EqualTo(FilterToken.Not).Then(_ => Parse.Ref(() => Factor)).Select(MakeParenthesis).Select(MakeNegate),
                                                                                      from lparen in Token.EqualTo(FilterToken.LParen)
                                                                                      from middeldeel in Parse.Ref(() => Logical)
                                                                                      from rparen in Token.EqualTo(FilterToken.RParen)
                                                                                      select MakeParenthesis(middeldeel)
                                                                                    )
                                                                                    .Named("factor");

        /// <summary>
        /// And binds tighter than or. Term chains Factors with And from left to right, so a and b
        /// and c becomes And(And(a, b), c), each node wrapped by MakeLogicalBinary.
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> Term = Parse.OneOf(
          Parse.Chain(And, Factor, MakeLogicalBinary), Factor);

        /// <summary>
        /// Logical chains Terms with Or in the same way, so a or b and c parses as Or(a, And(b,
        /// c)).
        /// </summary>
        private static readonly TokenListParser<FilterToken, IExpression> Logical = Parse.OneOf(
          Parse.Chain(Or, Term, MakeLogicalBinary), Term);

        /// <summary>
        /// AtEnd makes the parse fail if any token is left after the outermost Logical, instead of
        /// returning a partial tree.
        /// </summary>
        public static readonly TokenListParser<FilterToken, IExpression> Lambda =
            (from body in Logical.AtEnd()
             select body).Named("lambda");
        #endregion   //Conditions

        #region Parsers

        /// <summary>
        /// Runs only the list rule on an existing token list; Superpower's Parse throws a
        /// ParseException on failure, unlike TryParse below.
        /// </summary>
        public static IExpression ParseArray(TokenList<FilterToken> tokens)
        {
            return NumericTextualItemsArray.Parse(tokens);
        }
        public static IExpression ParseBetween(TokenList<FilterToken> tokens)
        {
            return BetweenCondition.Parse(tokens);
        }

        public static IExpression ParseIn(TokenList<FilterToken> tokens)
        {
            return InCondition.Parse(tokens);
        }

        /// <summary>
        /// Runs the full grammar, including Lambda's end-of-input check, and throws on failure.
        /// </summary>
        public static IExpression Parser(TokenList<FilterToken> tokens)
        {
            return Lambda.Parse(tokens);
        }

        /// <summary>
        /// Reports failure through error instead of an exception: expr is null and false is
        /// returned. On success, error is null.
        /// </summary>
        public static bool TryParse(string input, out IExpression? expr, out string error)
        {

            Result<TokenList<FilterToken>> tokens = _tokenizer.TryTokenize(input);
            // A tokenizer error returns here with the tokenizer result's text as the message, so
            // Lambda never runs on a partial token list.
            if (!tokens.HasValue)
            {
                expr = null;
                error = tokens.ToString();
                return false;
            }
            TokenListParserResult<FilterToken, IExpression> lambda = Lambda.TryParse(tokens.Value);

            if (lambda.HasValue)
            {
                expr = lambda.Value;
                error = null;
                return true;
            }

            expr = null;
            // ToLineString formats the parser's failure message together with where in the token
            // list parsing stopped.
            error = lambda.ToLineString();
            return false;

        }

        #endregion
    }
}
