/*
 * Shows an alarm-server project item in the property grid. It exposes the item's mode, database
 * port and extended-memory flag as bindable properties and registers three property definitions
 * bound to itself. Setters pass a change to UpdateProperty as a user action only when the new
 * value differs from the model's value. ExtendedMemory stores a bool on the model but presents a
 * BoolEnum to the view, converting in both directions.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Context;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using Vjc = JaldeMex.ProcessExpert.Vjc;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Vjc.Client.Resources;
    using JaldeMex.ProcessExpert.Vjc.Client.Source.Helpers;

    public class AlarmServerViewModel : ServiceViewModel
   {
      private readonly Vjc.Project.AlarmServer service;
      private BoolEnum extendedMemory;

      public AlarmServerViewModel(ProjectItem projectItem, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
         : base(projectItem, parent, viewFrame)
      {
         // The as-cast gives null for any other item type, and then the next line throws, so
         // callers must pass an AlarmServer.
         this.service = projectItem as Vjc.Project.AlarmServer;
         // Seeds the cached enum from the model's flag; the ExtendedMemory getter still reads the
         // model directly.
         this.extendedMemory = BoolToBoolEnumConverter(this.service.ExtendedMemory);
         this.GetAlarmProperties();
      }

      public Vjc.Project.Mode Mode
      {
         get
         {
            return this.service.Mode;
         }

         set
         {
            if (this.service.Mode != value)
            {
                // The equality check skips unchanged values, so re-selecting the current mode adds
                // no update.
                this.UpdateProperty(() => this.Mode, CommandInvokingEnvironments.UserAction, value);
            }
         }
      }

      public int DatabasePort
      {
         get
         {
            return this.service.DatabasePort;
         }

         set
         {
            if (this.service.DatabasePort != value)
            {
                this.UpdateProperty(() => this.DatabasePort, CommandInvokingEnvironments.UserAction, value);
            }
         }
      }

      public BoolEnum ExtendedMemory
      {
         get
         {
            return BoolToBoolEnumConverter(this.service.ExtendedMemory);
         }

         set
         {
            if (this.ExtendedMemory != value)
            {
                // The model keeps a plain bool, so the enum is mapped back: BoolEnum.True gives
                // true, and any other value gives false.
                var extendedMemory = (value == BoolEnum.True) ? true : false;
                this.UpdateProperty(() => this.ExtendedMemory, CommandInvokingEnvironments.UserAction, extendedMemory);
                this.extendedMemory = value;
                // Raised explicitly so the view reads the getter again after the model changed.
                this.RaiseViewModelPropertyChanged(() => ExtendedMemory);
            }
         }
      }

      private static BoolEnum BoolToBoolEnumConverter(bool selectedValue)
      {
         // Compares string forms without regard to case. For example, true gives "True", which
         // matches BoolEnum.True and yields True, while false gives "False" and yields
         // BoolEnum.False.
         return !String.Equals(selectedValue.ToString(), BoolEnum.True.ToString(), StringComparison.OrdinalIgnoreCase) ? BoolEnum.False : BoolEnum.True;
      }

      public override string DisplayTypeName
      {
         get
         {
            return VjcTextResources.AlarmServer;
         }
      }

      /// <summary>
      /// Each binding path comes from a resource string, so that string must name a property of
      /// this class for the binding to resolve; only the mode entry gets a custom editor template.
      /// </summary>
      private void GetAlarmProperties()
      {
         this.Properties.Add(new BasePropertyDefinition
         {
            Binding = new System.Windows.Data.Binding(VjcTextResources.DatabasePort) { Source = this },
            DisplayName = VjcTextResources.DatabasePortDisplayName,
            GroupName = TextResources.SWAttributes,
         });

         this.Properties.Add(new BasePropertyDefinition
         {
            Binding = new System.Windows.Data.Binding(VjcTextResources.AlarmServerMode) { Source = this },
            DisplayName = VjcTextResources.AlarmServerMode,
            GroupName = TextResources.SWAttributes,
            EditorTemplate = DataTemplateHelper.GetModeDataTemplate(),
         });

         this.Properties.Add(new BasePropertyDefinition
         {
            Binding = new System.Windows.Data.Binding(VjcTextResources.ExtendedMemory) { Source = this },
            DisplayName = VjcTextResources.ExtendedMemoryDisplayName,
            GroupName = TextResources.SWAttributes,
         });
      }

      public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         // Returns the same help key whatever item or invoke context is passed.
         return new HelpContext("PE.AlarmServerEntity", false);
      }
   }
}
