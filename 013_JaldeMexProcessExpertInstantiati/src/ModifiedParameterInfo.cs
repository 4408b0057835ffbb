/*
 * Groups modified parameters by parent path so callers can ask whether a given parent path is
 * affected.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.Solver;

    public class ModifiedParameterInfo
    {
        private readonly IDictionary<string, IList<Parameter>> modifiedParameters;

        public ModifiedParameterInfo()
        {
            this.modifiedParameters = new Dictionary<string, IList<Parameter>>();
        }

        public void AddModifiedParameter(Parameter parameter)
        {
            // The parent path is the dictionary key, so a null ParentPath makes the lookup throw.
            var parameterParentPath = parameter.ParentPath;

            if (!this.modifiedParameters.ContainsKey(parameterParentPath))
            {
                this.modifiedParameters.Add(parameterParentPath, new List<Parameter>());
            }

            this.modifiedParameters[parameterParentPath].Add(parameter);
        }

        public bool IsParentOfParameterModified(string parameterParentPath)
        {
            // True when any recorded parent path satisfies Utils.PathStartsWith against the given
            // path.
            return this.modifiedParameters.Keys.Any(parentPath => Utils.PathStartsWith(parentPath, parameterParentPath));
        }

        /// <summary>
        /// Counts distinct parent paths, not parameters.
        /// </summary>
        public int Count()
        {
            return this.modifiedParameters.Count;
        }
    }
}
