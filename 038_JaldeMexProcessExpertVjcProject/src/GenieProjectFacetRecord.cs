/*
 * Extends an assignment record with the genie facet's animation object numbers, kept as one
 * semicolon-separated string field when written and parsed back to a list when read.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class GenieProjectFacetRecord : XAssignment
    {
        public IList<short> AnimationObjects { get; private set; }

        public GenieProjectFacetRecord(GenieProjectFacet genieProjectFacet)
            : base(genieProjectFacet)
        {
            AnimationObjects = genieProjectFacet.AnimationObjects;
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // For example [3, 7, 12] is written as "3;7;12"; an empty list gives an empty string.
            writer.Write("AnimationObjects", string.Join(";", AnimationObjects));
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            var animationObjects = reader.Read<string>("AnimationObjects");
            // A null or empty field gives an empty list; any entry that is not a valid short makes
            // short.Parse throw.
            AnimationObjects = !string.IsNullOrEmpty(animationObjects) ? animationObjects.Split(';').Select(short.Parse).ToList() : new List<short>();
        }
    }
}
