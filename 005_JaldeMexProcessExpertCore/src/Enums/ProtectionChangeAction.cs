/*
 * Three protection actions; NoAction, 0, is the default value.
 */
namespace JaldeMex.ProcessExpert.Core.Enums
{
    public enum ProtectionChangeAction
    {
        NoAction = 0,
       EnableAction = 1,
       DisableAction = 2
    }
}
