/*
 * Gathers replacement conflicts in a list and copies them to the clipboard as tab-separated text.
 * Registry creates each item, appends it and returns it. CopyCommand writes a header row, then the
 * items grouped by type, with a line naming each type before its rows.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Service.ConflictView
{
    public class ConflictReplaceViewModel
    {
        #region Properties

        public List<ConflictReplaceItemViewModel> Conflicts { get; private set; }
        #endregion

        public RelayCommand CopyCommand { get; set; }

        #region Constructors

        public ConflictReplaceViewModel()
        {
            Conflicts = new List<ConflictReplaceItemViewModel>();
            this.CopyCommand = new RelayCommand(ExecuteCopyCommand);
        }
        #endregion

        #region Methods

        public ConflictReplaceItemViewModel Registry(string origin, string destination, string type)
        {
            var item = new ConflictReplaceItemViewModel(origin, destination, type);
            Conflicts.Add(item);

            return item;
        }

        private void ExecuteCopyCommand()
        {
            // GroupBy keeps the groups in the order their types first appear, and keeps insertion
            // order inside each group. The OrderBy uses the same key, so it is stable and changes
            // nothing. For example, items of types A, B, A come out as both A rows, then the B
            // row.
            var gruoped = Conflicts.GroupBy(c => c.Type).SelectMany(c => c.OrderBy(x => x.Type));
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}\t{1}{2}", Strings.LxOrigin, Strings.LxDestination, Environment.NewLine);
            string Type = string.Empty;

            foreach (var item in gruoped)
            {
                // A heading is written only when the type changes from the previous row. Type
                // starts empty, so a first group whose type is empty gets no heading.
                if (!string.Equals(Type, item.Type))
                    sb.AppendLine(item.Type);
                Type = item.Type;
                sb.AppendFormat("{0}\t{1}{2}", item.Origin, item.Destination, Environment.NewLine);
            }

            Clipboard.SetText(sb.ToString());
        }
        #endregion
    }
}
