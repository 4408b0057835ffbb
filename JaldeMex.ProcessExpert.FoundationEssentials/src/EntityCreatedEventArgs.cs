using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    /// <summary>
    /// An entity new to the client's object store: its identity and the editing session it came in.
    /// </summary>
    public class EntityCreatedEventArgs : System.EventArgs
    {
        public EntityCreatedEventArgs(ObjUid uid, Guid editingSession)
        {
            this.Entity = new CreatedEntity(uid);
            this.EditingSession = editingSession;
        }

        public CreatedEntity Entity { get; private set; }

        public Guid EditingSession { get; private set; }
    }

    /// <summary>
    /// The identity of a created entity, read as its system and type.
    /// </summary>
    public class CreatedEntity
    {
        public CreatedEntity(ObjUid uid)
        {
            this.UId = uid;
        }

        public ObjUid UId { get; private set; }

        public string System
        {
            get { return this.UId.System; }
        }

        public Type ObjectType
        {
            get { return this.UId.Type; }
        }

        public static implicit operator ObjUid(CreatedEntity entity)
        {
            return entity.UId;
        }
    }
}
