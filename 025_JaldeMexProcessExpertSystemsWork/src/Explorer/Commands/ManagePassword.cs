/*
 * Offers the manage-password action for a system, second in the ControlGroupCommand group. It is
 * always executable. Execute calls the view model's AcquireLockForPasswordSetting with false, the
 * same entry point ClearPassword calls with true, so that flag alone separates the two commands'
 * requests.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.MessageBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Domain;
using JaldeMex.ProcessExpert.FoundationEssentials.System;
using JaldeMex.ProcessExpert.FoundationEssentials.ViewModels;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Systems;
using MessageBox = JaldeMex.ProcessExpert.Controls.MessageBox.MessageBox;
using MessageBoxResult = System.Windows.MessageBoxResult;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(PeSystemViewModel), 
                  CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction, 
                  "SystemsExplorer", DisplayCategory = 1, DisplayOrder = 2, GroupType = typeof(ControlGroupCommand))]
    public class ManagePassword : StaticTargetCommand
    {
        // Returns the command availability.
        public override bool CanExecute()
        {
            // Unlike ClearPassword and ForgotPassword, availability does not depend on the stored
            // hash or on the offline security query.
            return true;
        }

        // Executes command.
        public override Result Execute()
        {
            var peSystemTarget = Target as PeSystemViewModel;
            if (peSystemTarget != null)
            {
                // Passing false asks for managing rather than clearing. When Target is not a
                // PeSystemViewModel nothing is called, but success is still reported.
                peSystemTarget.AcquireLockForPasswordSetting(false);
            }

            return new Result
            {
                IsSuccess = true
            };
        }

        // Initialize the command properties
        public override void Initialize()
        {
            this.DisplayName = TextResources.ManagePassword;
        }
    }
}
