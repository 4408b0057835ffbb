/*
 * Extension helpers for input handling, view-model collections and frame lookups. Mouse and key
 * event arguments become command triggers and key gestures, source collections get projected into
 * view models through the frame's factory, and property definitions are measured for a minimum
 * height.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.EnvTasks.ViewModels;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientData;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientData.NotAugmented;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.FileManagement;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Projects.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
   public static class ExtensionMethods
   {
      /// <summary>
      /// Equal when both key lists match element by element and the modifiers match; a null first
      /// gesture is never equal.
      /// </summary>
      public static bool CompareTo(this KeyInputGesture first, KeyInputGesture second) => first != null && first.Keys.CompareTo(second.Keys) && first.Modifiers == second.Modifiers;

      /// <summary>
      /// Lists of different length are unequal; otherwise each position must compare as zero, so
      /// order matters.
      /// </summary>
      public static bool CompareTo(this IList<KeyData> first, IList<KeyData> second) => first.Count == second.Count && first.Select((t, i) => t.CompareTo(second[i]) == 0).All(equal => equal);

      public static CommandTriggers ToCommandTrigger(this EventArgs e)
      {
         var mouseArgs = e as MouseButtonEventArgs;
         if (mouseArgs != null)
         {
            // Every mouse-button event is marked handled, including ones that end up as None, such
            // as a right click.
            mouseArgs.Handled = true;
            if (mouseArgs.RoutedEvent == Control.MouseDoubleClickEvent && mouseArgs.ChangedButton == MouseButton.Left)
            {
               return CommandTriggers.DoubleClick;
            }

            // A left mouse-down with ClickCount 2 also counts as a double click; a count of 3 or
            // more falls through to None.
            if (mouseArgs.RoutedEvent == UIElement.MouseDownEvent && mouseArgs.ChangedButton == MouseButton.Left)
            {
               if (mouseArgs.ClickCount == 1)
               {
                  return CommandTriggers.SingleClick;
               }

               if (mouseArgs.ClickCount == 2)
               {
                  return CommandTriggers.DoubleClick;
               }
            }
         }

         if (e is KeyEventArgs)
         {
            return CommandTriggers.KeyboardCombination;
         }

         return CommandTriggers.None;
      }

      public static KeyInputGesture ToKeyGesture(this KeyEventArgs e)
      {
         // The key name must exist in KeyData, and the modifier name must parse as ModifierKeys;
         // either failing yields null. Combined modifiers read as "Control, Shift", which
         // Enum.TryParse accepts as a comma-separated flag combination.
         if (Enum.TryParse(e.Key.ToString(), out KeyData key))
         {
            var g = new KeyInputGesture(key);
            if (Enum.TryParse(Keyboard.Modifiers.ToString(), out FoundationEssentials.Commands.ModifierKeys m))
            {
               g.Modifiers = m;
               return g;
            }
         }

         return null;
      }

      [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
      public static void AddViewModelSource<TSource, TDestination>(
         this ObservableTransformedCollection<TDestination> transformed,
         IObservableCollection<TSource> source,
         IViewModel parent,
         IExtraConstructionStateInfo info = null,
         object uicontext = null) where TSource : class where TDestination : class
      {
         // The frame is read once here and captured, so every later item is built with this frame
         // even if the parent's frame changes.
         IViewFrame frame = parent.Frame;

         if (info == null)
         {
            // Without explicit construction info, each created view model gets the parent as its
            // Owner.
            info = new ViewModelExtraConstructionStateInfo { Owner = parent };
         }

         Func<TSource, TDestination> selector = (pi) => frame.ViewModelFactory.CreateViewModel<TDestination, TSource>(pi, frame, uicontext, info);

         transformed.AddSource(source, selector);
      }

      /// <summary>
      /// Returns a resource object associated with the given key. If there is no resource
      /// with the given key in the frame's resource dictionary (or dictionaries), a null
      /// value will be returned.
      /// </summary>
      /// <param name="frame">The current view frame.</param>
      /// <param name="resourceKey">The resource key.</param>
      /// <returns>The object with the specified key, or a null value if no object has the key. </returns>
      public static object GetNamedResource(this IViewFrame frame, string resourceKey)
      {
         if (string.IsNullOrWhiteSpace(resourceKey))
         {
            // Null, empty and whitespace-only keys are rejected before any lookup.
            throw new ArgumentException("Resource key cannot be empty!");
         }

         return FrameViewRegistrationService.GetResource(frame.FrameId, resourceKey);
      }

      public static DeleteConfirmationData ConfirmDeleteExplorerItemAsRoot(this IExplorerTreeItemViewModel viewModel, string errorMessage)
      {
         var deleteData = new DeleteConfirmationData
         {
            IsVisible = true,
            CanDelete = true
         };

         // A frame-root item stays visible in the confirmation but cannot be deleted, and the
         // given message becomes the reason.
         if (viewModel.IsFrameRoot())
         {
            deleteData.CannotDeleteReason = errorMessage;
            deleteData.CanDelete = false;
         }

         return deleteData;
      }

      /// <summary>
      /// Performs renaming if the item can be renamed
      /// </summary>
      public static void RenameItem(this IRenamable item)
      {
         // Only the first value of the CanRename result decides; the rest of the tuple is ignored
         // here.
         if (item.CanRename().Item1)
         {
            item.Rename();
         }
      }

      public static T FrameContentOfType<T>(this IWorkspace workspace) where T : FrameContent
      {
         // Returns the content of the first frame in AllFrames order whose content is of type T,
         // or null when none is.
         return workspace.AllFrames.Where(frame => frame.Content is T).Select(frame => (T)frame.Content).FirstOrDefault();
      }

      public static double CalculateMinHeight(this PropertyDefinitionCollection propertyDefinitionCollection)
      {
         int groupCount = 0;
         // Group headers are counted only if at least one definition has a non-blank group name;
         // blank or missing names then form groups of their own.
         if (propertyDefinitionCollection.Any(item => !string.IsNullOrWhiteSpace(item.GroupName)))
         {
            groupCount = propertyDefinitionCollection.GroupBy(item => item.GroupName).Count();
         }

         int itemsCount = propertyDefinitionCollection.Count;
         // Each item and each group header is allotted 21 units; for example five properties split
         // across groups "A" and "B" give (2 + 5) * 21 = 147, and five ungrouped ones give 105.
         return (groupCount + itemsCount) * 21d;
      }
   }
}
