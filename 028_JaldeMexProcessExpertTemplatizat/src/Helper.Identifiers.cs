using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// The identifier of an object of a template with the identifiers of the elements that
        /// own it, outermost first, joined by dots (Element.Member).
        /// </summary>
        public static string GetFullIdentifier(object model, IIdentifiable identifiable, TemplatizationContext context = null)
        {
            var parts = new List<string>();
            if (identifiable != null)
            {
                parts.Add(identifiable.Identifier);
            }

            var member = model as Member;
            while (member != null && member.Owner != null)
            {
                parts.Insert(0, member.Owner.Identifier);
                member = (object)member.Owner as Member;
            }

            return string.Join(".", parts);
        }

        /// <summary>
        /// Gives an open frame the signature of the template it now shows (a saved template's new
        /// version), so that opening that version brings the frame forward.
        /// </summary>
        public static void UpdateFrameSignature(IViewFrame frame, BaseTemplate template)
        {
            frame.ContentSignature = new FrameCreationParameters(frame.System, frame.Domain, frame.InternalName, frame.Content.GetType(), template.UId, null).Signature;
        }
    }
}
