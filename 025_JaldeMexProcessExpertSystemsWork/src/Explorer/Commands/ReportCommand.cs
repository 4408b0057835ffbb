/*
 * Binds report generation for a system to an explorer button and to the Alt+R gesture. The command
 * is always executable and visible, and Execute passes control straight to OpenReportWindow.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source;
using System.Windows;
using Key = System.Windows.Input.Key;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Opens the report window of the system.
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Alt, (KeyData)Key.R)]
    [CommandBinding(typeof(PeSystemViewModel),
                    CommandTriggers.Button,
                    CommandInvokingEnvironments.ProgramAction,
                    "SystemsExplorer",
                    DisplayOrder = 1, 
                    DisplayCategory = 4)]
    public class ReportCommand : StaticTargetCommand
    {
        /// <summary>
        /// Target is cast directly, so any other target type throws InvalidCastException before
        /// OpenReportWindow runs.
        /// </summary>
        public override Result Execute()
        {
            
            ((PeSystemViewModel)Target).OpenReportWindow();
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            // Both properties get the same literal text; no resource lookup is involved.
            this.DisplayName = "Generate Report";
            this.AdditionalInfo = "Generate Report";
        }

        public override void ValidateVisibility()
        {
            IsVisible = true;
        }
    }
}
