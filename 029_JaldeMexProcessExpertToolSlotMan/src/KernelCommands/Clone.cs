/*
 * Reuses the Edit workflow, but starts and stops a clone of the Vm instead of editing the Vm in
 * place. When the user asks to save, StopCommand collects a domain, a user and a confirmed
 * password at the console. It repeats until the user confirms or cancels, then passes these with
 * the save flag to the host agent. A cancel turns the save into a discard.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
	using JaldeMex.ProcessExpert.VmEssentials.Info;

	[Export(typeof(Command))]
	public class Clone : Edit
	{
		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Create clone of the Vm while allowing to make changes in the clone.", 
				new List<string> { "<Vm> Name of the vm" });
		}

		protected sealed override bool StartCommand(ToolSlot toolSlot)
		{
			return toolSlot.HostAgent.StartCloneVm(toolSlot.VmIndex);
		}

		protected sealed override bool StopCommand(ToolSlot toolSlot, bool save)
		{
			// All three stay null when save is false on entry, yet they are still sent in the
			// dictionary, and the null password still goes through CryptPassword.
			string domain = null, user = null, password = null;
			if (save)
			{
				Answer answer;
				do
				{
					ReadDetails(toolSlot, out domain, out user);
					password = ReadPassword();
					answer = Ask("Do you confirm data? (No: allow you to enter them again)", Question.YesCancelNo);

				} while (answer == Answer.No);

				// Cancel turns the request into a discard, but the values already entered are
				// still sent to the host agent.
				if (answer == Answer.Cancel)
					save = false;
			}

			return toolSlot.HostAgent.StopCloneVm(toolSlot.VmIndex, save, new Dictionary<string, string>
				{
					{ "user", user },
					{ "password", VmInfo.CryptPassword(password) },
					{ "domain", domain }
				});
		}

		#region Base services

		private void ReadDetails(ToolSlot toolSlot, out string domain, out string user)
		{
			while (true)
			{
				Write("Please enter domain [{0}]: ", toolSlot.VmInfo.Domain);
				domain = Reader.ReadLine();
				if (string.IsNullOrWhiteSpace(domain)) domain = toolSlot.VmInfo.Domain;
				WriteLine(domain);

				Write("Please enter user [{0}]: ", toolSlot.VmInfo.User);
				user = Reader.ReadLine();
				if (string.IsNullOrWhiteSpace(user)) user = toolSlot.VmInfo.User;
				WriteLine(user);

				// The loop ends only once the user or the domain differs from the Vm's current
				// credentials, compared case-insensitively; for example, entering CORP and admin
				// against the stored corp and Admin prompts again.
				if (!user.Equals(toolSlot.VmInfo.User, StringComparison.OrdinalIgnoreCase) ||
					!domain.Equals(toolSlot.VmInfo.Domain, StringComparison.OrdinalIgnoreCase)) break;
				WriteLine("Cannot use the same credentials, try again.");
			}
		}

		private string ReadPassword()
		{
			string firstPassword, secondPassword;
			while (true)
			{
				Write("Please enter password: ");
				firstPassword = Reader.ReadPassword();
				WriteLine(new string('*', firstPassword.Length));

				Write("Please re-enter password: ");
				secondPassword = Reader.ReadPassword();
				WriteLine(new string('*', secondPassword.Length));

				// Ordinal equality, so both entries must match exactly, including case, before the
				// first one is returned.
				if (firstPassword == secondPassword) break;
				WriteLine("Passwords did not match, try again.");
			}
			return firstPassword;
		}

		#endregion
	}
}
