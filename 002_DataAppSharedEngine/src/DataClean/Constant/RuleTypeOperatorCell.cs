/*
 * Enumerates the kinds of cell operator. Members take implicit values from 0 upward in declaration
 * order, so inserting a member shifts the value of every later one.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleTypeOperatorCell
    {
        ChangeCase, 
        DateTimeAdd,
        DateTimeReplace,
        HTMLEncode,
        HTMLExtract,
        LookupFill,
        LookupReplace,
        NumbersAdd,
        NumbersRemove,
        NumbersReplace,
        SpaceAdd,
        SpaceRemove,
        SplitName,
        TextAdd,
        TextAddRandom,
        TextAddExpression,
        TextPad,
        TextRemove,
        TextReplace,
        TextReverse,
        TextFormat,
        SplitURL
    }
}
