namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// The path of the folders an instance lies in, as the instance browser's tree shows them.
    /// </summary>
    public static class FullPathCalculator
    {
        /// <summary>
        /// The identifiers of the instance's folders from the root down to its own folder, joined by backslashes.
        /// </summary>
        public static string GetFullPath(Instance instance)
        {
            var result = new Stack<string>();
            for (Folder folder = instance.Parent; folder != null; folder = folder.Parent)
            {
                result.Push(folder.Identifier);
            }

            return string.Join(@"\", result);
        }
    }
}
