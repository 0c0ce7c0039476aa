/*
 * Lists the operators a filter node can carry: comparisons, logical operators and list operators.
 */
namespace ApiQuery.Core.FilterParser;

internal enum OperatorType
{
    Eq,
    Ne,
    Lt,
    Le,
    Gt,
    Ge,
    Contains,
    In,
    Between,
    And,
    Or,
    Comma
}
