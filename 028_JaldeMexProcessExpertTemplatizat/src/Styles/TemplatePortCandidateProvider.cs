/*
 * Supplies port candidates for template nodes and accepts a target port only when
 * EdgeHelper.CanConnectPorts allows connecting the source to it, passing false as its last
 * argument. Every other candidate is reported invalid.
 */
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Helpers;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Styles
{
    public class TemplatePortCandidateProvider : PortCandidateProvider
    {
        public TemplatePortCandidateProvider(INode node) : base(node)
        {
        }

        protected override PortCandidateValidity IsTargetPortValid(CanvasControl canvas, YPortBase sourcePortBase,
            YPortBase targetPortBase)
        {
            if (EdgeHelper.CanConnectPorts(canvas, sourcePortBase, targetPortBase, false))
            {
                return PortCandidateValidity.Valid;
            }

            return PortCandidateValidity.Invalid;
        }
    }
}
