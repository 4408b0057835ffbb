namespace JaldeMex.ProcessExpert.Project
{
    public abstract partial class AssignmentMember
    {
        /// <summary>
        /// A shallow copy of the member; kinds with references of their own override it.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
