/*
 * Module-level error address built from the rack and module inputs inherited from the shared base.
 * The inputs are checked first, and the address is produced only when that check does not report
 * true.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// A TaMpMod... function
    /// </summary>
    public sealed class TaMpModSFunction : TaModSFunction
    {
        public TaMpModSFunction(string identifier)
            : base(identifier)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAnyInputNullAndSetOutputNull(Inputs)) return;

            // For rack 2 and module 5 this gives "%I2.5.Mod.Err".
            string errAdd = "%I" + RackInput.GetStringValue() + "." +
                                 ModuleInput.GetStringValue() + ".Mod.Err";

            ErrAddOutput.SetValue(errAdd);
        }
    }
}
