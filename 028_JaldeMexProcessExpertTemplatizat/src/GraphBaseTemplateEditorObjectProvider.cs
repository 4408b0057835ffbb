/*
 * Maps the Argument and Binding model types to their graph view models for every graph template
 * editor.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class GraphBaseTemplateEditorObjectProvider : ObjectProvider
    {

        public GraphBaseTemplateEditorObjectProvider()
        {
            // Derived constructors run after this assignment and add to the same dictionary;
            // Dictionary.Add throws on a repeated key.
            Mapper = new Dictionary<Type, Type>
            {
                {typeof (Templatization.Argument), typeof (GraphArgumentViewModel)},                               
                {typeof (Templatization.Binding), typeof (GraphBindingViewModel)}
            };
        }
    }
}
