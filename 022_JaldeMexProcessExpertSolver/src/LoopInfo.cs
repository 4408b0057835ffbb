/*
 * Holds a path of parameters in a list that starts empty.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Solver
{
    public class LoopInfo
    {
        public LoopInfo()
        {
            Path = new List<Parameter>();
        }

        public IList<Parameter> Path { get; private set; }
    }
}
