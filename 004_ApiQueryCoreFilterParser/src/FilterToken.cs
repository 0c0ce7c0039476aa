/*
 * Lists the token kinds of the filter language: literals, punctuation, keywords and comparison
 * operators.
 */
namespace ApiQuery.Core.FilterParser;

public enum FilterToken
{
    Unrecognized,
    Identifier,
    Number,
    QuotedString,
    Comma,
    Point,
    Plus,
    Minus,
    LParen,
    RParen,
    LSquareBracket,
    RSquareBracket,
    True,
    False,
    And,
    Or,
    Not,
    Contains,
    Between,
    In,
    Eq,
    Ne,
    Lt,
    Gt,
    Le,
    Ge
}
