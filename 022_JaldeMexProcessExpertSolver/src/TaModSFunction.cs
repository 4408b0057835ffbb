/*
 * Shared base for the module error-address functions. It declares a string "ErrAdd" output and
 * integer "Rack" and "Module" inputs. Both inputs list the output as a dependent. It has no
 * Execute of its own. A subclass computes the address and reaches the parameters through the
 * properties instead of looking them up by identifier.
 */
using System;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     Defines the base functionality for the TaMod(M|E|S)Functions
    /// </summary>
    public abstract class TaModSFunction : Function
    {
        protected TaModSFunction(string identifier)
            : base(identifier)
        {
            ErrAddOutput = new FunctionParameter("ErrAdd", CanonicalType.String, DirectionType.Out);
            AddParameter(ErrAddOutput);
            RackInput = new FunctionParameter("Rack", CanonicalType.Int, DirectionType.In);
            AddParameter(RackInput);
            RackInput.AddDependent(ErrAddOutput);
            ModuleInput = new FunctionParameter("Module", CanonicalType.Int, DirectionType.In);
            AddParameter(ModuleInput);
            ModuleInput.AddDependent(ErrAddOutput);
        }

        public FunctionParameter ErrAddOutput { get; private set; }
        public FunctionParameter ModuleInput { get; private set; }
        public FunctionParameter RackInput { get; private set; }
    }
}
