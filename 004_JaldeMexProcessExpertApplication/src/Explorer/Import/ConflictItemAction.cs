/*
 * Enumerates Skip, Update and Create with fixed values zero, one and two.
 */
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
   public enum ConflictItemAction
   {
      Skip = 0,
      Update = 1,
      Create = 2,
   };
}
