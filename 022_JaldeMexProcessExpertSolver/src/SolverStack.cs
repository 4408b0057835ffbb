/*
 * Keeps a per-thread stack of the parameters being solved so that cycles are caught. Push throws
 * SolverStackOverflowException once the depth reaches 1000, and Pop removes the top entry. Both
 * fields are ThreadStatic, so Push must run on a thread before Pop does.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;

    internal static class SolverStack
    {
        private const int DefaultStackSize = 1000;

        [ThreadStatic]
        private static Stack<Parameter> stack;

        [ThreadStatic]
        private static int stackSize;

        public static void Push(Parameter parameter)
        {
            if (stack == null)
            {
                // ThreadStatic fields start empty on each thread, so the stack and its limit are
                // created on the first push.
                stack = new Stack<Parameter>();
                stackSize = DefaultStackSize;
            }

            stack.Push(parameter);

            // The check comes after the push, so the 1000th nested parameter throws.
            if (stack.Count >= stackSize)
            {
                var exception = new SolverStackOverflowException("Loop found during solving. Please verify the template logic.");
                // Draining lists paths from the most recent parameter downward and leaves the
                // stack empty for the next solve on this thread.
                while (stack.Count > 0)
                {
                    var pop = stack.Pop();
                    var path = Utils.BuildIncludePath(pop.RootParent.Identifier, pop.FullPath);
                    exception.ParameterStackInfo.Add(path);
                }

                throw exception;
            }
        }

        public static Parameter Pop()
        {
            return stack.Pop();
        }
    }
}
