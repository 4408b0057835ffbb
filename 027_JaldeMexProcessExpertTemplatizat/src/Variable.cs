/*
 * Extends Pin with one serialized flag, IsImplicit. The flag's setter raises PropertyChanged only
 * when the value flips, and Reload copies it from another Variable after the Pin reload. The
 * remaining overrides call Pin unchanged.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Variable", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Variable : Pin, IIdentifiable, IBindable, ICachable
        {
                private bool _isimplicit;

                #region Public Properties

                [DataMember(Name = "IsImplicit")]
                public bool IsImplicit
                {
                        get { return _isimplicit; }
                        // The setter is internal, so only code in this assembly can change the
                        // flag.
                        internal set
                        {
                                if (_isimplicit != value)
                                {
                                        _isimplicit = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("IsImplicit"));
                                }
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or non-Variable argument leaves only the Pin reload applied.
                        var c = newValue as Variable;
                        if (c != null)
                        {
                                // Copying false onto false, or true onto true, raises nothing.
                                IsImplicit = c.IsImplicit;
                        }
                }

                public override void OnDelete()
                {
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
