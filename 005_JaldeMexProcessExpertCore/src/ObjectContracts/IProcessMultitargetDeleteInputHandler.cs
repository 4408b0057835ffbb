/*
 * MultitargetDelete takes this handler from its first target and deletes whatever list
 * ProcessInput returns in place of the selection.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    public interface IProcessMultitargetDeleteInputHandler
    {
        List<object> ProcessInput(List<object> input);
    }
    public interface IProvideMultitargetDeleteInputHandler
    {
        IProcessMultitargetDeleteInputHandler MultitargetDeleteInputHandler { get; }
    }
}
