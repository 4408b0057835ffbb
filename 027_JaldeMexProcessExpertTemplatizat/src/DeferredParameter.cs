/*
 * Extends BaseParameter with an alias, an ExposedParameter target and a Parameter origin, all
 * serialized. Only Alias raises PropertyChanged, and only on a real change; Target and XOrigin are
 * stored silently. Reload copies all three from another DeferredParameter after the base reload,
 * and the remaining overrides defer to BaseParameter.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "DeferredParameter", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class DeferredParameter : BaseParameter, IIdentifiable, IBindable, ICachable
        {
                private string _alias;
                /// <summary>
                /// The target is held as a direct object, not a keyed Reference, so Reload assigns
                /// it directly and no relationship update runs.
                /// </summary>
                private ExposedParameter _target;
                private Parameter _xorigin;

                #region Public Properties

                [DataMember(Name = "Alias")]
                public virtual string Alias
                {
                        get { return _alias; }
                        internal set
                        {
                                if (_alias != value)
                                {
                                        _alias = value;
                                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Alias"));
                                }
                        }
                }

                [DataMember(Name = "Target")]
                public virtual ExposedParameter Target
                {
                        get { return _target; }
                        // Assigning raises no PropertyChanged, so code watching this object is not
                        // told of a new target.
                        internal set { _target = value; }
                }

                [DataMember(Name = "XOrigin")]
                public Parameter XOrigin
                {
                        get { return _xorigin; }
                        internal set { _xorigin = value; }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or differently typed argument leaves only the base reload
                        // applied.
                        var c = newValue as DeferredParameter;
                        if (c != null)
                        {
                                // Of the three assignments below, only this one can raise an
                                // event.
                                Alias = c.Alias;
                                Target = c.Target;
                                XOrigin = c.XOrigin;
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
