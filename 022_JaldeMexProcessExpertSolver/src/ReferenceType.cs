namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Enums;

    /// <summary>
    /// Defines common properties for Solver object under BlcokType, LogicBlock and Interface.
    /// </summary>
    public abstract class ReferenceType : SolverObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceType" /> class.
        /// </summary>
        protected ReferenceType()
        {   
            // Child objects are keyed by identifier; this is case-sensitive and holds a single
            // object per identifier.
            this.IdentifierToObjectMap = new Dictionary<string, SolverObject>();
        }

        /// <summary>
        /// Gets the template description.
        /// </summary>
        /// <value>The template description.</value>
        public abstract string TemplateDescription { get; }

        /// <summary>
        /// Gets the template id.
        /// </summary>
        /// <value>The template id.</value>
        public abstract long TemplateId { get; }

        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <value>The template identifier.</value>
        public abstract string TemplateIdentifier { get; }

        /// <summary>
        /// Gets the template type.
        /// </summary>
        /// <value>The template type.</value>
        public abstract string TemplateType { get; }

        /// <summary>
        /// Gets the template version.
        /// </summary>
        /// <value>The template version.</value>
        public abstract string TemplateVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the elements of the ReferenceType are valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if all the rules of the ReferenceType is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsElementRuleValid { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this instance is BlockType data valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if BlockType data is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataValid
        {
            get
            {
                return this.InvalidParameters.Count == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this LogicBlock is valid or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if both rule and that data are valid; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsValid
        {
            get
            {
                return this.IsElementRuleValid && this.IsDataValid;
            }
        }

        /// <summary>
        /// Gets the objects instanciated under this object.
        /// </summary>
        /// <value>The objects under this instance.</value>
        public ICollection<SolverObject> Objects
        {
            get
            {
                return this.IdentifierToObjectMap.Values;
            }
        }

        /// <summary>
        /// Gets the selection parameter of this reference type object.
        /// </summary>
        /// <value>Selection paramter.</value>
        public SelectionParameter SelectionParameter { get; protected set; }

        /// <summary>
        /// Gets or sets the position of this instance.
        /// </summary>
        /// <value>Position string will be (x, y) eg( 1., 100.),</value>
        public string Position { get; set; }

        /// <summary>
        /// Gets all parameters of the current ReferenceType. 
        /// </summary>
        /// <value>The list of parameters.</value>
        public virtual IList<Parameter> AllParameters
        {
            get 
            {
                var parameters = new List<Parameter>();
                parameters.AddRange(this.Parameters);

                foreach (SolverObject solverObject in this.Objects)
                {
                    ReferenceType referenceType = solverObject as ReferenceType;
                    // Nested reference types add their parameters recursively; other children add
                    // only their own parameters.
                    parameters.AddRange(referenceType != null ? referenceType.AllParameters : solverObject.Parameters);
                }

                return parameters;
            }
        }

        /// <summary>
        /// Gets all reference types found inside the current reference type recursively.
        /// </summary>
        /// <value>The objects under this instance.</value>
        public IList<ReferenceType> AllReferenceType
        {
            get
            {
                var referenceTypeCollection = new List<ReferenceType>();
                foreach (ReferenceType referenceType in this.Objects.OfType<ReferenceType>())
                {
                    referenceTypeCollection.Add(referenceType);
                    // The result is in pre-order: each child comes right before its own
                    // descendants.
                    referenceTypeCollection.AddRange(referenceType.AllReferenceType);
                }

                return referenceTypeCollection;
            }
        }

        /// <summary>
        /// Gets the list invalid parameters in this ReferenceType.
        /// </summary>
        /// <returns>The list of invalid parameters.</returns>
        public override IList<Parameter> InvalidParameters
        {
            get
            {
                var parameters = new List<Parameter>();
                parameters.AddRange(base.InvalidParameters);

                foreach (var reference in this.IdentifierToObjectMap.Values)
                {
                    parameters.AddRange(reference.InvalidParameters);
                }

                return parameters;
            }
        }

        /// <summary>
        /// Gets the map of identifier to its object.
        /// </summary>
        /// <value>The map of identifier to its object.</value>
        protected Dictionary<string, SolverObject> IdentifierToObjectMap { get; private set; }

        /// <summary>
        /// Method used to add Include within this LogicBlock.
        /// </summary>
        /// <param name="include">Include to be added.</param>
        public void AddObject(SolverObject include)
        {
            // Dictionary.Add throws on a duplicate identifier before Order and Parent are changed.
            this.IdentifierToObjectMap.Add(include.Identifier, include);
            // Order is 1-based and follows insertion.
            include.Order = this.IdentifierToObjectMap.Count;
            include.Parent = this;
        }

        /// <summary>
        /// Detects whether this instance has loop.
        /// </summary>
        /// <param name="loops">Returns list of paths if loop is detected.</param>
        /// <returns>
        /// <c>true</c> if loop is detected; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool DetectLoop(out IList<LoopInfo> loops)
        {
            // This is Tarjan's strongly connected components algorithm over the Dependents edges
            // of every parameter in the subtree.
            IList<Parameter> parameters = this.AllParameters;

            // Reseting DFS Index
            foreach (Parameter parameter in parameters)
            {
                parameter.Index = -1;
                parameter.LowIndex = -1;
            }

            var parameterStact = new Stack<Parameter>();
            loops = new List<LoopInfo>();

            // Where is evaluated lazily, so parameters visited during an earlier search are
            // skipped.
            foreach (Parameter parameter in parameters.Where(p => p.Index == -1))
            {
                this.CheckParameterForLoop(parameter, 0, ref parameterStact, ref loops);
            }

            // A component is recorded only when it holds more than one parameter or a parameter
            // that depends on itself.
            return loops.Count > 0;
        }

        /// <summary>
        /// Gets the specified object.
        /// </summary>
        /// <typeparam name="T">Type of the object to be returned.</typeparam>
        /// <param name="identifier">Identifier of the object.</param>
        /// <returns>The object.</returns>
        public virtual T GetObject<T>(string identifier) where T : SolverObject
        {
            if (string.IsNullOrEmpty(identifier))
            {
                // A null or empty path resolves to this object itself, if it is a T.
                return this as T;
            }
            else if (!identifier.Contains("|"))
            {
                if (this.IdentifierToObjectMap.ContainsKey(identifier))
                {
                    // When the object is there but is not a T, the result is null, not an
                    // exception.
                    return this.IdentifierToObjectMap[identifier] as T;
                }
            }
            else
            {
                string[] pathIdentifiers = identifier.Split('|');
                if (this.IdentifierToObjectMap.ContainsKey(pathIdentifiers[0]))
                {
                    var reference = this.IdentifierToObjectMap[pathIdentifiers[0]] as ReferenceType;
                    if (reference != null)
                    {
                        // Only the first segment is consumed: "A|B|C" looks up "A", then asks it
                        // for "B|C".
                        string remainingPath = identifier.Remove(0, identifier.IndexOf('|') + 1);
                        return reference.GetObject<T>(remainingPath);
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <param name="identifier">Identifier of the parameter.</param>
        /// <returns>The parameter.</returns>
        public override Parameter GetParameter(string identifier)
        {
            // Throws if identifier is null; this differs from GetObject, which accepts null.
            if (identifier.Contains("|"))
            {
                string[] names = identifier.Split('|');
                SolverObject reference = this.GetObject<SolverObject>(names[0]);

                if (reference != null)
                {
                    string remainingPath = identifier.Remove(0, identifier.IndexOf('|') + 1);
                    return reference.GetParameter(remainingPath);
                }
            }
            else
            {
                return base.GetParameter(identifier);
            }

            return null;
        }

        /// <summary>
        /// Sets the default value for all the parameters inside this reference type.
        /// </summary>
        public virtual void SetDefaultValueForParameters()
        {
            foreach (ReferenceType current in this.Objects.OfType<ReferenceType>())
            {
                // Children are set first, so their values exist before this level's parameters
                // spread their defaults.
                current.SetDefaultValueForParameters();
            }

            // Only parameters with no dependencies take their default; the rest get values by
            // propagation.
            foreach (Parameter parameter in this.Parameters.Where(parameter => parameter.Dependencies.Count == 0))
            {
                parameter.SetValue(parameter.DefaultValue);
            }

            // This is lazy, so HasExecuted is read as each function is reached; a function run by
            // an earlier one in the loop is skipped.
            var functions = this.Objects.OfType<Function>().Where(function => !function.HasExecuted);
            foreach (Function function in functions)
            {
                function.ExecuteWithDefaultValue();
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return this.FullPath + ", " + this.IsEnabled + ", " + this.GetType();
        }

        /// <summary>
        /// Synchronizes Is enabled status during migration.
        /// </summary>
        /// <param name="value">Expected is enable value.</param>
        public void SynchronizeIsEnabled(bool value)
        {
            this.IsEnabled = value;
        }

        /// <summary>
        /// Validates the rule defined in this reference type.
        /// </summary>
        /// <param name="isBuildRule">if set to <c>true</c> [is build rule].</param>
        /// <returns>true, if rule s valid. else false.</returns>
        public abstract bool ValidateRule(bool isBuildRule);

        /// <summary>
        /// Handles the Updated event of the selectionParameter.
        /// </summary>
        /// <param name="selectionParameter">Selection parameter which got updated.</param>
        protected abstract void SelectionParameterUpdated(Parameter selectionParameter);

        /// <summary>
        /// Checks the parameter for loop and results in paths.
        /// </summary>
        /// <param name="parameter">Parameter to be checked.</param>
        /// <param name="index">Index of the parameter.</param>
        /// <param name="parameterStact">Local parameter stack.</param>
        /// <param name="loops">Global path list.</param>
        private void CheckParameterForLoop(Parameter parameter, int index, ref Stack<Parameter> parameterStact, ref IList<LoopInfo> loops)
        {
            // Index is the DFS depth here, not a global visit counter, so two branches can give
            // different parameters the same Index.
            parameter.Index = index;
            parameter.LowIndex = index;
            index++;
            parameterStact.Push(parameter);

            foreach (Parameter dependent in parameter.Dependents)
            {
                if (dependent.Index == -1)
                {
                    this.CheckParameterForLoop(dependent, index, ref parameterStact, ref loops);
                    // After the recursive call, the lowest index the dependent could reach becomes
                    // reachable from here as well.
                    parameter.LowIndex = Math.Min(parameter.LowIndex, dependent.LowIndex);
                }
                else if (parameterStact.Contains(dependent))
                {
                    parameter.LowIndex = Math.Min(parameter.LowIndex, dependent.LowIndex);
                }
            }

            // This parameter is the root of a component; everything above it on the stack is
            // popped into one LoopInfo.
            if (parameter.Index == parameter.LowIndex)
            {
                Parameter parameterInLoop;
                LoopInfo path = new LoopInfo();

                do
                {
                    parameterInLoop = parameterStact.Pop();
                    path.Path.Add(parameterInLoop);
                }
                while (!ReferenceEquals(parameterInLoop, parameter));

                if (path.Path.Count > 1 || parameter.Dependents.Contains(parameter))
                {
                    loops.Add(path);
                }
            }
        }
    }
}
