namespace JaldeMex.ProcessExpert.Solver
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using Core;
  using Core.Enums;
  using DataTypeUtils;

  /// <summary>
  /// A directional parameter that can combine the values of its internal and external dependencies.
  /// </summary>
  public class InterfaceParameter : DirectionParameter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InterfaceParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier for this parameter.</param>
    /// <param name="type">The canonical type of this parameter.</param>
    /// <param name="direction">The <see cref="DirectionType"/> of this parameter.</param>
    public InterfaceParameter(string identifier, CanonicalType type, DirectionType direction) : this(identifier, type, direction, TransformationType.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InterfaceParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier for this parameter.</param>
    /// <param name="type">The canonical type of this parameter.</param>
    /// <param name="direction">The <see cref="DirectionType"/> of this parameter.</param>
    /// <param name="transformationType">The <see cref="TransformationType"/> of this parameter.</param>
    public InterfaceParameter(string identifier, CanonicalType type, DirectionType direction, TransformationType transformationType) : base(identifier, type, direction)
    {
      // Only OUT parameters keep a transformation; any other direction falls back to None, so an
      // IN parameter always passes its incoming value through unchanged.
      this.TransformationType = (this.Direction == DirectionType.OUT) ? transformationType : TransformationType.None;
      this.ExternalDependencies = new List<ExternalLinkedParameter>();
      this.ExternalDependents = new List<ExternalLinkedParameter>();
    }

    /// <summary>
    /// Gets all the external dependencies associated with this parameter.
    /// </summary>
    public IList<ExternalLinkedParameter> ExternalDependencies { get; private set; }

    /// <summary>
    /// Gets all the external dependents associated with this parameter.
    /// </summary>
    public IList<ExternalLinkedParameter> ExternalDependents { get; private set; }

    /// <summary>
    /// Gets the <see cref="TransformationType"/> of this parameter.
    /// </summary>
    public TransformationType TransformationType { get; private set; }

    /// <summary>
    /// Adds an external parameter as a dependency of this parameter.
    /// </summary>
    /// <param name="parameter">The dependency.</param>
    public void AddExternalDependency(Parameter parameter)
    {
      // Nothing is linked when this parameter is not under a Template root; the call is silently
      // ignored.
      var template = this.RootParent as Template;
      if (template != null)
      {
        // A parameter that is not an InterfaceParameter reaches the solver as null, since the cast
        // does not throw.
        template.Solver.CreateExternalLinkedParameter(parameter as InterfaceParameter, this);
      }
    }

    /// <summary>
    /// Adds an external parameter as a dependent of this parameter.
    /// </summary>
    /// <param name="parameter">The dependent.</param>
    public void AddExternalDependent(Parameter parameter)
    {
      var template = this.RootParent as Template;
      if (template != null)
      {
        template.Solver.CreateExternalLinkedParameter(this, parameter as InterfaceParameter);
      }
    }

    /// <summary>
    /// Removes an external parameter as a dependency of this parameter.
    /// </summary>
    /// <param name="parameter">The dependency.</param>
    public void RemoveExternalDependency(Parameter parameter)
    {
      var template = this.RootParent as Template;
      if (template != null)
      {
        template.Solver.RemoveExternalLinkedParameter(parameter as InterfaceParameter, this);
      }
    }

    /// <summary>
    /// Removes an external parameter as a dependent of this parameter.
    /// </summary>
    /// <param name="parameter">The dependent.</param>
    public void RemoveExternalDependent(Parameter parameter)
    {
      var template = this.RootParent as Template;
      if (template != null)
      {
        template.Solver.RemoveExternalLinkedParameter(this, parameter as InterfaceParameter);
      }
    }

    /// <summary>
    /// Updates the value of this parameter's external dependents.
    /// </summary>
    private void SetExternalDependentsValue()
    {
      // Every dependent is notified after each update, so a chain of linked templates is refreshed
      // by recursion through their own OnUpdated.
      foreach (var dependent in this.ExternalDependents)
      {
        var template = this.RootParent as Template;
        if (template != null)
        {
          template.Solver.SetExternalLinkedParameterValue(this, dependent);
        }
      }
    }

    /// <summary>
    /// When overridden in a derived class, calculates the value of the parameter with respect to the incoming value.
    /// </summary>
    /// <param name="incomingValue">The incoming value.</param>
    /// <param name="incomingType">The <see cref="CanonicalType"/> of the incoming value.</param>
    /// <returns>The calculated value.</returns>
    protected override string CalculateValue(string incomingValue, CanonicalType incomingType)
    {
      string value = null;

      // A disabled parent yields null rather than the last value, which clears the parameter and
      // anything combined from it.
      if (this.Parent.IsEnabled)
      {
        // The base calculation runs first, so transformations that fall back to the incoming value
        // receive the solver-adjusted one.
        var incomingValueFromSolver = base.CalculateValue(incomingValue, incomingType);
        value = this.CalculateValue(incomingValueFromSolver);
      }

      return value;
    }

    /// <summary>
    /// Executes the calculation for value of the parameter with respect to transformation
    /// Also checks what parameters are taken into consideration
    /// </summary>
    /// <param name="value">The incoming value.</param>
    /// <returns>The new value based on the transformation and for which parameters it was composed for </returns>
    protected string CalculateValue(string value)
    {
      switch (this.TransformationType)
      {
        case TransformationType.None:
          return value;
        // Count transformations ignore the incoming value and all dependency values, except that
        // the instance count checks them for null.
        case TransformationType.InstanceCount:
          return this.CountElementOfInterface();
        case TransformationType.InterfaceCount:
          return this.InterfaceCount();
        default:
          // Internal values come from the dependencies directly, while external ones are converted
          // from their stored string form; the two lists are merged before combining.
          var parametersToComputeWith = this.Dependencies.Select(parameter => parameter.GetValue()).ToList();
          parametersToComputeWith.AddRange(
              this.ExternalDependencies.Select(
                  dependency =>
                  DataTypeConverter.Convert(dependency.Value, dependency.Type, false)));

          // With no links at all the incoming value is kept, whereas links that all hold null give
          // null from ExecuteTransformation.
          if (parametersToComputeWith.Count != 0)
          {
            return this.ExecuteTransformation(parametersToComputeWith);
          }

          return value;
      }
    }

    /// <summary>
    /// Is triggered once the parameter is updated.
    /// </summary>
    protected override void OnUpdated()
    {
      base.OnUpdated();

      // Dependents are pushed only after the base update has finished, so they read the new value
      // of this parameter.
      this.SetExternalDependentsValue();
    }

    /// <summary>
    /// Execute the transformation based on the inputs
    /// </summary>
    /// <param name="inputsForTransformation">
    /// The inputs to be transformed
    /// </param>
    /// <returns>
    /// Transformed value
    /// </returns>
    private string ExecuteTransformation(IEnumerable<dynamic> inputsForTransformation)
    {
      // Null inputs are dropped before combining, so a link without a value neither counts towards
      // Max or Min nor adds an empty entry to a list.
      var concreteInputs = inputsForTransformation.Where(input => input != null).ToList();
      switch (this.TransformationType)
      {
        case TransformationType.Concat:
          {
            if (concreteInputs.Count >= 1)
            {
              return Concatenate(concreteInputs);
            }

            return null;
          }

        case TransformationType.Sum:
          {
            if (concreteInputs.Count >= 1)
            {
              return Sum(concreteInputs);
            }

            return null;
          }

        case TransformationType.Max:
          {
            if (concreteInputs.Count >= 1)
            {
              return Max(concreteInputs);
            }

            return null;
          }

        case TransformationType.Min:
          {
            if (concreteInputs.Count >= 1)
            {
              return Min(concreteInputs);
            }

            return null;
          }

        case TransformationType.List:
          {
            if (concreteInputs.Count >= 1)
            {
              return GetListForInterface(concreteInputs);
            }

            return null;
          }

        default:
          // Reached for a transformation type with no case here, including the count types if this
          // method were ever called for them.
          throw new ArgumentException("Unsupported transformation type.");
      }
    }

    /// <summary>
    /// Combine all input to be mapped to interface parameter
    /// </summary>
    /// <param name="inputs">The inputs to be Mapped</param>
    /// <returns>A string of comma seperated value</returns>
    private static string GetListForInterface(IEnumerable<dynamic> inputs)
    {
      // Each input is rendered with ToString, so the result follows the current culture; for
      // example 1.5 and 2 give "1.5,2" under the invariant culture.
      return string.Join(",", inputs.Select(input => input.ToString()));
    }

    /// <summary>
    /// Sum all the inputs
    /// </summary>
    /// <param name="inputs">The inputs to be summed to give back value for interface parameter</param>
    /// <returns>The sum</returns>
    private static string Sum(IEnumerable<dynamic> inputs)
    {
      // The sum is formatted with the invariant culture; for example inputs 2, 3.5 and 4 give
      // "9.5". Every input must support addition with a double at run time.
      return inputs.Aggregate(0.0d, (double current, dynamic input) => (double)(current + input)).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Concatenate all inputs
    /// </summary>
    /// <param name="inputs">The inputs to be concatenated to for interface value</param>
    /// <returns>The concatenated value</returns>
    private static string Concatenate(IEnumerable<dynamic> inputs)
    {
      // No separator is inserted; for example "ab" and 12 give "ab12".
      return inputs.Aggregate(string.Empty, (string current, dynamic input) => (string)(current + input.ToString()));
    }

    /// <summary>
    /// Count Instances based on the blocks connected to this interface in all contexts.
    /// </summary>
    /// <returns>The count.</returns>
    private string CountElementOfInterface()
    {
      var externals = new List<long>();
      foreach (ExternalLinkedParameter dependency in this.ExternalDependencies)
      {
        // Each external instance is counted once, however many of its parameters link here, and
        // only while it holds a value.
        if ((dependency.Value != null) && (!externals.Contains(dependency.InstanceKey)))
        {
          externals.Add(dependency.InstanceKey);
        }
      }

      var internalLinked = new List<ReferenceType>();
      foreach (Parameter dependency in this.Dependencies)
      {
        // Every internal dependency is assumed to belong to a Role; any other parent throws an
        // InvalidCastException.
        var role = (Role)dependency.Parent;
        // Internal links are grouped by the role's parent, so two roles of one block count as a
        // single instance.
        if ((dependency.GetValue() != null) && (internalLinked.Contains(role.Parent) == false))
        {
          internalLinked.Add(role.Parent);
        }
      }

      // For example, two distinct external instances and one internal block give "3".
      return (externals.Count + internalLinked.Count).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Counts all roles that are enabled.
    /// </summary>
    /// <returns>Value that represents the count.</returns>
    private string InterfaceCount()
    {
      // This parameter's parent must be a Role. Disabled linked roles are left out of the count.
      var parameter = (Role)this.Parent;
      return (parameter.InternalLinkedRoles.Count(r => r.IsEnabled) + parameter.ExternalLinkedRoles.Count(r => r.IsEnabled)).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gets the max value amongst the inputs.
    /// </summary>
    /// <param name="inputs">The inputs.</param>
    /// <returns>The max value.</returns>
    private static string Max(IEnumerable<dynamic> inputs)
    {
      // Max and Min compare the inputs dynamically, so mixing types that do not compare with one
      // another fails at run time.
      return inputs.Max().ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gets the min value amongst the inputs.
    /// </summary>
    /// <param name="inputs">The inputs.</param>
    /// <returns>The min value.</returns>
    private static string Min(IEnumerable<dynamic> inputs)
    {
      return inputs.Min().ToString(CultureInfo.InvariantCulture);
    }
  }
}
