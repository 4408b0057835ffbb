/*
 * Turns a flat list of CompatiblePin objects into a tree under root by splitting each pin's
 * FullPath on backslashes. Every segment but the last becomes a group node, which is reused when
 * one with that Identifier exists, and the pin itself goes under the last group. A non-null search
 * text keeps only pins that match in their last two segments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels
{
  public static class BindingHelper
  {
    public static void FillTreeItems(ObservableCollection<CompatiblePin> collection, string searchText, Action<CompatiblePin, IEnumerable<string>, CompatiblePin> ensureExists, CompatiblePin root)
    {
      // The delegate passed in is overwritten by this recursive one, which uses up one path
      // segment per call. For "A\B\P" it finds or creates A under rootItem, then B under A, then
      // adds the pin under B.
      ensureExists = delegate (CompatiblePin rootItem, IEnumerable<string> items, CompatiblePin pin)
      {
        if (items.Count() > 1)
        {
          string title = items.First();
          // SingleOrDefault throws if two children already share this identifier.
          CompatiblePin pinItem = rootItem.TreeItems.SingleOrDefault(x => x.Identifier == title);
          if (pinItem == null)
          {
            // A new group node takes root's Frame and the Type of the pin that caused it to be
            // created.
            pinItem = new CompatiblePin(root.Frame)
            {
              Identifier = title,
              Type = pin.Type
            };

            // New groups start collapsed when there is no search, and expanded for any search
            // text, including an empty one.
            if (searchText == null)
            {
              pinItem.IsExpanded = false;
            }
            else if (searchText != string.Empty && pinItem.Identifier.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
              pinItem.IsExpanded = true;
            }
            else
            {
              pinItem.IsExpanded = true;
            }

            rootItem.TreeItems.SortedAdd(pinItem, new CompatiblePinComparer());

          }
          ensureExists(pinItem, items.Skip(1), pin);
        }
        else
        {
          rootItem.TreeItems.SortedAdd(pin, new CompatiblePinComparer());
        }
      };

      foreach (CompatiblePin pin in collection)
      {
        string[] items = pin.FullPath.Split('\\');
        int itemsCount = items.Length;
        if (searchText == null)
        {
          ensureExists(root, items, pin);
        }
        else
        {
          bool contains = false;
          // A single-segment path is matched on that segment alone, while longer paths also match
          // on their parent group, so searching "B" keeps "A\B\P".
          if (itemsCount == 1)
          {
            contains = items[itemsCount - 1].IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
          }
          else
          {
            contains = items[itemsCount - 1].IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                 items[itemsCount - 2].IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
          }
          if (contains)
          {
            ensureExists(root, items, pin);
          }
        }
      }
    }
  }
}
