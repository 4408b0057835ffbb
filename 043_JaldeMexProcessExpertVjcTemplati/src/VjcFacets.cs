/*
 * Declares the Vjc facet types and several more constituent types, all serialized as data
 * contracts. Most classes, including the abstract VjcFacet and the alarm subclasses Digital and
 * TimeStampedDigitalAlarm, add no state and only forward FlushEventsQueue, Reload, OnDelete and
 * UpdateOneToOneRelationship to their base. Genie, GenieElement and GenieParameter carry data, and
 * on Reload each copies its fields from a newValue of the same type after the base reload.
 * GenieElement also flushes and clears its list of GenieParameter references alongside itself.
 * GenieParameter calls OnPropertyChanged only when a value actually changes.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Facet class is the abstract class that represent the facets.
    /// </summary>
    [DataContract(Name = "VjcFacet", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcFacet : Facet
    {
        #region Internal Methods

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // VjcFacet holds no fields, so the flush is Facet's implementation alone. ClientEvent,
            // Data, Genie and ServerEvent inherit this pass-through.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // Reload on any facet type starts here and goes straight to Facet. Types that copy
            // extra data do so after this call returns.
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            // Deletion for facets adds nothing beyond Facet's own handling.
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // The relationship name and id reach Facet unchanged.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }

        #endregion
    }

    #region ClientEvent

    /// <summary>
    /// Represents the <see cref="ClientEvent"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "ClientEvent", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class ClientEvent : VjcFacet
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // ClientEvent has no data of its own, so every call here only defers to VjcFacet.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Data

    /// <summary>
    /// Represents the <see cref="Data"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "Data", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Data : VjcFacet
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Data forwards in the same way as ClientEvent. Inside this namespace the simple name
            // Data resolves to this class, so the JaldeMex.ProcessExpert.Data namespace is written
            // in full where it is needed, as for GenieParameter's base type.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Digital

    /// <summary>
    /// Represents the <see cref="Digital"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "Digital", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Digital : Alarm
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Digital derives from Alarm, not VjcFacet, so its calls run through the constituent
            // chain even though the class sits among the facets.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region TimeStampedDigitalAlarm

    /// <summary>
    /// Represents the <see cref="TimeStampedDigitalAlarm"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "TimeStampedDigitalAlarm", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class TimeStampedDigitalAlarm : Digital
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // TimeStampedDigitalAlarm sits two levels below Alarm. A flush runs through Digital,
            // Alarm and VjcConstituent in turn, and none of them adds work.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // No timestamp field is declared here, so Reload copies nothing beyond what the base
            // chain copies.
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Event

    /// <summary>
    /// Represents the <see cref="Event"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "Event", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Event : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Event is a VjcConstituent, not a facet, and its overrides only forward to that base.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
    #endregion

    #region Genie

    /// <summary>
    /// Represents the <see cref="Genie"/> for the Vjc templatization
    /// </summary>
    [DataContract(Name = "Genie", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Genie : VjcFacet
    {
        #region Private properties

        /// <summary>
        /// Holds the template type of the Genie
        /// </summary>
        private JaldeMex.ProcessExpert.Templatization.TemplateType _type;

        #endregion

        #region Properties

        /// <inheritdoc />
        [DataMember(Name = "Type")]
        public override JaldeMex.ProcessExpert.Templatization.TemplateType Type => _type;
        #endregion

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Genie queues nothing of its own, so flushing is left to VjcFacet.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // The base reload sets the base type field, which Type does not read, so _type is
            // copied here.
            base.Reload(newValue);
            // A newValue that is not a Genie leaves _type as it was. Until a Genie is reloaded in,
            // _type keeps the default value of TemplateType, since nothing else in this class
            // assigns it.
            var genie = newValue as Genie;
            if (genie != null)
            {
                // Reading genie.Type returns that object's _type, so both instances end up with
                // the same template type. The field is set directly, without calling
                // OnPropertyChanged.
                _type = genie.Type;
            }
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            // Deleting a genie needs no extra step here, and _type is left as is.
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
    #endregion

    #region GenieElement

    /// <summary>
    /// Represents the <see cref="GenieElement"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "GenieElement", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class GenieElement : VjcConstituent
    {
        #region Private properties

        /// <summary>
        /// List of Genie Parameters
        /// </summary>
        private References<GenieParameter> _genieparameters;

        #endregion

        #region Accessors

        /// <summary>
        /// Represents list of <see cref="GenieParameter"/> for the Genieelement.
        /// </summary>
        [DataMember(Name = "GenieParameters")]
        public References<GenieParameter> GenieParameters
        {
            // The getter returns the stored References instance itself, so callers and the methods
            // below act on the same collection.
            get
            {
                return _genieparameters;
            }
            internal set
            {
                // When != reports no difference, nothing is stored and OnPropertyChanged is not
                // called. Only a differing value is stored and reported, under the same name as
                // the DataMember.
                if (_genieparameters != value)
                {
                    _genieparameters = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GenieParameters"));
                }
            }
        }
        #endregion

        #region Internal Methods

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
            // GenieParameters is flushed after the element's own base flush and is dereferenced
            // without a null check, so it has to be set before this runs.
            GenieParameters.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // The base reload runs first. The incoming parameters are then passed to ApplyChanges
            // on the existing References instance, so that list object is kept rather than
            // replaced by element.GenieParameters.
            base.Reload(newValue);
            var element = newValue as GenieElement;
            // If newValue is not a GenieElement, only the base reload happens and the parameters
            // stay untouched.
            if (element != null)
            {
                GenieParameters.ApplyChanges(element.GenieParameters);
            }
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            // The parameter references are cleared before the base deletion runs, while the
            // element is still intact. This step also needs GenieParameters to be non-null.
            GenieParameters.ClearReferences();
            base.OnDelete();
        }

        ///<inheritdoc/>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // No relationship handling is specific to the parameter list, so the update goes to
            // the base as is.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region GenieParameter

    /// <summary>
    /// Represents the <see cref="GenieParameter"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "GenieParameter", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class GenieParameter : JaldeMex.ProcessExpert.Data.Entity
    {
        #region Private properties

        /// <summary>
        /// Represents the Parameter Identifier for the Genie Parameters
        /// </summary>
        private string _parameteridentifier;

        /// <summary>
        /// Represents whether the parameter is marked as Equipment
        /// </summary>
        private bool _ismarkedasequipment;

        /// <summary>
        /// Represents whether the parameter is marked as Cluster
        /// </summary>
        private bool _ismarkedascluster;

        #endregion

        #region Accessors

        /// <summary>
        /// Represents the parameter identifier.
        /// </summary>
        [DataMember(Name = "ParameterIdentifier")]
        public string ParameterIdentifier
        {
            get
            {
                return _parameteridentifier;
            }
            internal set
            {
                // String != compares by value. Reloading "P1" over "P1" does nothing, while "P2"
                // over "P1" stores the new value and calls OnPropertyChanged once for
                // ParameterIdentifier. Null is accepted like any other value.
                if (_parameteridentifier != value)
                {
                    _parameteridentifier = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParameterIdentifier"));
                }
            }
        }

        /// <summary>
        /// Represents whether the parameter is marked as equipment or not.
        /// </summary>
        [DataMember(Name = "IsMarkedAsEquipment")]
        public bool IsMarkedAsEquipment
        {
            get
            {
                return _ismarkedasequipment;
            }
            internal set
            {
                // The bool flags follow the same rule: setting true on a false flag reports one
                // change, and setting true again reports none.
                if (_ismarkedasequipment != value)
                {
                    _ismarkedasequipment = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsMarkedAsEquipment"));
                }
            }
        }

        /// <summary>
        /// Represents whether the parameter is marked as cluster or not.
        /// </summary>
        [DataMember(Name = "IsMarkedAsCluster")]
        public bool IsMarkedAsCluster
        {
            get
            {
                return _ismarkedascluster;
            }
            internal set
            {
                // IsMarkedAsCluster is independent of IsMarkedAsEquipment, and both may be true
                // together since nothing here ties them.
                if (_ismarkedascluster != value)
                {
                    _ismarkedascluster = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsMarkedAsCluster"));
                }
            }
        }
        #endregion

        #region Internal Methods

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // GenieParameter derives directly from Entity rather than VjcConstituent, so this
            // flush goes straight to the entity base.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // The base reload runs first, and the three fields are then copied through their
            // setters, so each one reports a change only if it differs. For example, a reload that
            // changes only IsMarkedAsCluster from false to true calls OnPropertyChanged once.
            base.Reload(newValue);
            var parameter = newValue as GenieParameter;
            // A newValue that is not a GenieParameter, including null, leaves the three fields as
            // they were after the base reload.
            if (parameter != null)
            {
                ParameterIdentifier = parameter.ParameterIdentifier;
                IsMarkedAsEquipment = parameter.IsMarkedAsEquipment;
                IsMarkedAsCluster = parameter.IsMarkedAsCluster;
            }
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region Message

    /// <summary>
    /// Represents the <see cref="Message"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Message", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Message : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Message, like Report, Trend and Variable below, is a VjcConstituent with no fields,
            // so every override only defers to the base.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Report

    /// <summary>
    /// Represents the <see cref="Report"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Report", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Report : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region ServerEvent

    /// <summary>
    /// Represents the <see cref="ServerEvent"/> for the Vjc Templatization.
    /// </summary>
    [DataContract(Name = "ServerEvent", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class ServerEvent : VjcFacet
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // ServerEvent is a VjcFacet with no state, so each call here reaches Facet through
            // VjcFacet unchanged.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Trend

    /// <summary>
    /// Represents the <see cref="Trend"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Trend", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Trend : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Trend forwards to VjcConstituent without extra steps.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Variable

    /// <summary>
    /// Represents the <see cref="Variable"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Variable", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Variable : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Variable forwards in the same way. Any state later added to it would need copying in
            // Reload after the base call, as GenieParameter does.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
    #endregion
}
