/*
 * Two group kinds, User and Expense, numbered 0 and 1 implicitly.
 */
namespace Dalnetix.Common.Service.Contract.Dto.UP;


public enum GroupTypeEnum
{
    User,
    Expense
}
