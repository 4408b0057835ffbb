using System;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using FoundationUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Application;


namespace JaldeMex.ProcessExpert.Project.Extensions
{
    #region Report_Generation_System_Extension_Class
     
    /// <summary>
    /// Class that that
    /// defines the properties of a project report.  This class inherits from Entity
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [DataContract(IsReference=true, Name="ProjectReportData",Namespace="JaldeMex.ProcessExpert.Project.Extensions")]
    public class ProjectReportData : Entity, IProjectReportData, ICachable
    {

         #region Public_Protected_Private_Methods
        /// <summary>
        /// Flushes the events queue.
        /// </summary>
        public override void FlushEventsQueue()
        {
        	// These overrides only forward to Entity. They remain as extension points, and
        	// removing one still leaves the base behaviour in place.
        	base.FlushEventsQueue();
        }
        
        /// <summary>
        /// Reloads the specified new value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public override void Reload(object newValue)
        {
        	// Reload is passed straight to Entity with the same newValue. Any type or null
        	// handling comes from the base class.
        	base.Reload(newValue);
        }
        
        /// <summary>
        /// Called when this instance is deleted.
        /// </summary>
        public override void OnDelete()
        {
        	// Deletion handling is the same as Entity's. Work added here should come before or
        	// after the base call on purpose, because the base may release state.
        	base.OnDelete();
        }
         
        /// <summary>
        /// Updates the One to one relationship.
        /// </summary>
        /// <param name="relationship">The relationship.</param>
        /// <param name="relatedObjectId">The related object id.</param>
        public override void UpdateOneToOneRelationship(String relationship, long relatedObjectId)
        {
        	// The relationship name and related id reach Entity unchanged. No check is done here
        	// on an empty name or a zero id.
        	base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion Public_Protected_Private_Methods
    }
    
    #endregion Report_Generation_System_Extension_Class
}
