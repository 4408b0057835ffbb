/*
 * Carries the containers being moved by a drag-drop, in a list that starts empty and is only
 * reassigned inside the class.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class ContainersMoveDragDropContext
    {
        public ContainersMoveDragDropContext()
        {
            Containers = new List<Container>();
        }

        public List<Container> Containers { get; private set; }
    }
}
