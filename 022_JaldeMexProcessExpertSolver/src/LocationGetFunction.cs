/*
 * Reports where the root instance sits in the solver's folder hierarchy. It defines five output
 * parameters and no inputs. When executed, it asks the root's Solver for the folder path of the
 * root's instance id, drops the first path segment and fills Path, FullPath, RootInstance,
 * HierarchyDepth and ParentFolder from what remains.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System.Globalization;
    using System.Linq;
    using Core.Enums;

    public sealed class LocationGetFunction : MagicFunction
    {
        public LocationGetFunction(string identifier)
            : base(identifier)
        {
            IsExecutionRequired = true;

            FullPathOutput = new FunctionParameter(
                "FullPath",
                CanonicalType.String,
                DirectionType.Output);
            AddParameter(FullPathOutput);

            PathOutput = new FunctionParameter(
                "Path",
                CanonicalType.String,
                DirectionType.Output);
            AddParameter(PathOutput);

            ParentFolderOutput = new FunctionParameter(
                "ParentFolder",
                CanonicalType.String,
                DirectionType.Output);
            AddParameter(ParentFolderOutput);

            RootInstanceOutput = new FunctionParameter("RootInstance", CanonicalType.String, DirectionType.Output);
            AddParameter(RootInstanceOutput);

            HierarchyDepthOutput = new FunctionParameter("HierarchyDepth", CanonicalType.UnsignedInteger, DirectionType.Output);
            AddParameter(HierarchyDepthOutput);
        }

        public FunctionParameter FullPathOutput { get; private set; }

        public FunctionParameter PathOutput { get; private set; }

        public FunctionParameter ParentFolderOutput { get; private set; }

        public FunctionParameter RootInstanceOutput { get; private set; }

        public FunctionParameter HierarchyDepthOutput { get; private set; }

        protected override void Execute(Parameter parameter)
        {
            // ParentFolder is cleared before the early return, so it is empty whenever no folder
            // is found; the other outputs keep whatever they held before.
            ParentFolderOutput.SetValue(string.Empty);

            // Without a root parent that has a positive instance id there is nothing to look up,
            // and base.Execute is skipped as well.
            if (RootParent == null || ((Template)RootParent).InstanceId <= 0)
                return;

            base.Execute(parameter);

            var path = ((Template)RootParent).Solver.GetFolderHierarchy(((Template)RootParent).InstanceId);
            if (path != null)
            {
                // The path is split on a backslash and the first segment dropped: Root\A\B becomes
                // A and B, joined again as A\B.
                var splitPath = path.Split(@"\".ToCharArray());
                splitPath = splitPath.Skip(1).ToArray();
                path = string.Join(@"\", splitPath);
                PathOutput.SetValue(path);
                FullPathOutput.SetValue(Utils.BuildPath(new[] { path, RootParent.Identifier }));
                RootInstanceOutput.SetValue(RootParent.Identifier);
                // Depth counts the segments left after the drop, 2 in that example; a path of one
                // segment, or an empty one, gives 0.
                HierarchyDepthOutput.SetValue(splitPath.Length.ToString(CultureInfo.InvariantCulture));

                // With no segments, ParentFolder keeps the empty value set at the start; otherwise
                // it gets the last segment, B in the example.
                if (splitPath.Length != 0)
                {
                    ParentFolderOutput.SetValue(splitPath[splitPath.Length - 1]);    
                }
            }
        }
    }
}
