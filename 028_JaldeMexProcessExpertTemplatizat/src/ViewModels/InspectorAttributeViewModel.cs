/*
 * Edits a template attribute as one semicolon-separated string and keeps it in step with an
 * optional list of selectable InspectorAttributeValue choices. Every write goes through
 * UpdateAttribute, which runs an UpdateAttribute command on the context. UpdateValueCollection
 * marks the choices that appear in the string, and UpdateAttributeFromList rebuilds the string
 * from the marked choices. The updateInProgress flag stops the marking loop from writing back
 * through the choices' IsSelected setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Helpers.Type;
using JaldeMex.ProcessExpert.Templatization.Validation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorAttributeViewModel : ViewModelBaseWithContext
    {
        #region Variables

        private string currentValue;
        
        /// <summary>
        /// True while UpdateValueCollection sets IsSelected on the choices. Each of those sets
        /// calls UpdateAttributeFromList, which returns early while this is true.
        /// </summary>
        private bool updateInProgress;

        #endregion

        #region Properties

        public string CurrentValue
        {
            get
            {
                return this.currentValue;
            }

            set
            {
                if (this.currentValue == value)
                {
                    return;
                }

                this.UpdateAttribute(value, true);
            }
        }

        public IEnumerable Values { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The field is set directly, so no command runs during construction. Owners are assigned
        /// before UpdateValueCollection because setting IsSelected calls
        /// Owner.UpdateAttributeFromList.
        /// </summary>
        public InspectorAttributeViewModel(Templatization.Attribute attribute, IEnumerable values, IViewFrame frame)
            : base(attribute, frame)
        {
            this.currentValue = string.Join(";", attribute.Values);
            this.Values = values;

            foreach (var a in this.Values.OfType<InspectorAttributeValue>().ToList())
            {
                a.Owner = this;
            }

            this.UpdateValueCollection();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Splits on ';' to build the command's list, so "A;B" becomes ["A", "B"] and an empty
        /// string becomes one empty entry. Pass updateCollection as false when the change comes
        /// from the choices themselves.
        /// </summary>
        public void UpdateAttribute(string value, bool updateCollection)
        {
            this.currentValue = value;
            this.Context.Execute(new Templatization.Commands.UpdateAttribute() { Target = this.Model, Values = value.Split(';').ToList() });
            this.RaiseViewModelPropertyChanged("CurrentValue");
            if (updateCollection)
            {
                this.UpdateValueCollection();
            }
        }

        private void UpdateValueCollection()
        {
            this.updateInProgress = true;
            var attributeValues = this.Values.OfType<InspectorAttributeValue>().ToList();
            if (!attributeValues.Any())
            {
                // could be an simple custom attribute with no specifics values.
                return;
            }

            // Matching ignores case. For example, current "a;X" with choices A and B marks only A,
            // leaving B unmarked and X in the string untouched.
            var values = this.CurrentValue.Split(';');
            attributeValues.ForEach(a => a.IsSelected = false);
            var connectValue = values.Select(s => attributeValues.FirstOrDefault(a => string.Equals(a.Value, s, StringComparison.CurrentCultureIgnoreCase))).Where(at => at != null);
            foreach (var attributeValue in connectValue)
            {
                attributeValue.IsSelected = true;
            }

            this.updateInProgress = false;
        }

        /// <summary>
        /// Keeps the entries of the current string that match no choice, then appends the marked
        /// choices in list order without duplicates, dropping empty entries. For example, current
        /// "X;A" with A and B both marked gives "X;A;B".
        /// </summary>
        public void UpdateAttributeFromList()
        {
            var attributeValues = this.Values.OfType<InspectorAttributeValue>().ToList();
            if (this.updateInProgress || !attributeValues.Any())
            {
                return;
            }

            var currentValues = this.CurrentValue.Split(';').Where(a => !string.IsNullOrEmpty(a)).Where(s => attributeValues.All(a => !string.Equals(a.Value, s, StringComparison.CurrentCultureIgnoreCase))).Where(a => !string.IsNullOrEmpty(a)).ToList();
            currentValues.AddRange(attributeValues.Where(v => v.IsSelected).Select(v => v.Value).Distinct());
            // Passing false skips UpdateValueCollection, which would only re-mark the same
            // choices.
            this.UpdateAttribute(string.Join(";", currentValues), false);
        }
        #endregion

        #region Protected Override Methods

        /// <summary>
        /// Refreshes the field directly when the model's Values change, so no further command is
        /// issued. An empty list keeps the previous string, while CurrentValue is still raised and
        /// the choices re-marked.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Values")
            {
                List<string> values = (sender as Templatization.Attribute).Values.ToList();
                if (values.Any())
                {
                    this.currentValue = values.Count == 1 ? values[0] : string.Join(";", values);
                }

                this.RaiseViewModelPropertyChanged("CurrentValue");
                this.UpdateValueCollection();
            }

            base.OnModelPropertyChanged(sender, e);
        }
        #endregion
    }
}
