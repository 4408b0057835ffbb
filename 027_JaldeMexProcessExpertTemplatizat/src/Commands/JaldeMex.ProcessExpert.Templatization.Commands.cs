/*
 * Defines the abstract command hierarchy for templatization, and every class here is a
 * serializable data contract. Command sits at the root on top of UserCommand and holds the
 * aggregate entity a command acts on. Its Execute and CanExecute throw unless a derived class
 * overrides them, while Initialize does nothing. MultitargetCommand adds a list of targets. The
 * generic Command<T> and MultitargetCommand<T> are specialised by the catalog-handler and provider
 * bases, which fix T to collections of XML attributes or strings. None of these classes can be
 * instantiated directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.PeSystems;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.Queries;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Xml.Linq;
using System.Runtime;
using JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Statistics;
using JaldeMex.ProcessExpert.FoundationEssentials.Transactions;
using JaldeMex.ProcessExpert.Core.Enums.Properties;
using System.Collections.Concurrent;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Technology.Utilities;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	#region Command classes

	#region Command classes

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "Command")]
	public abstract class Command : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
	{

		#region Constructors

		/// <exclude/>
		protected Command()
			: base()
		{

		}

		#endregion

		#region Properties
		/// <summary>
		/// Backing field for Aggregate; it stays null until a caller assigns it, because the
		/// constructor leaves it alone.
		/// </summary>
		private JaldeMex.ProcessExpert.Data.Entity _aggregate;

		/// <summary>
		/// The aggregate the command works on.
		/// </summary>
		[DataMember(Name = "Aggregate")]
		public JaldeMex.ProcessExpert.Data.Entity Aggregate
		{
			get
			{
				return _aggregate;
			}
			set
			{
				// Stores the value as given, null included, and raises no property-change
				// notification.
				_aggregate = value;;
			}
		}
		#endregion



		#region Methods

		/// <exclude/>
		public override Result Execute()
		{
			// A concrete command that keeps this version fails with NotImplementedException as
			// soon as it is run.
			throw new NotImplementedException("Not implemented");
		}
		/// <exclude/>
		public override bool CanExecute()
		{
			// Likewise, asking whether such a command may run throws, so callers cannot use
			// CanExecute as a harmless probe on a class that does not override it.
			throw new NotImplementedException("Not implemented");
		}
        /// <exclude/>
        public override void Initialize()
        {
        }

		#endregion
	}

	#endregion
	#region CatalogHandlerVerification classes
	/// <summary>
	/// Invoke a verification routine implemented by the CatalogHandler.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "CatalogHandlerVerification")]
	public abstract class CatalogHandlerVerification : Command
	{

		#region Constructors

		/// <exclude/>
		protected CatalogHandlerVerification()
		{

		}
		#endregion

	}
	#endregion
	#region MultitargetCommand classes

    /// <summary>
    /// Adds a list of targets alongside the single Aggregate inherited from Command; both are
    /// serialized as data members.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "MultitargetCommand")]
	public abstract class MultitargetCommand : Command
	{

		#region Constructors

		/// <exclude/>
		protected MultitargetCommand()
		{

		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until assigned. The elements are typed as object, so deserializing anything beyond
		/// primitives depends on the serializer knowing the runtime types involved.
		/// </summary>
		private System.Collections.Generic.List<object> _targets;

		/// <summary>
		/// The targets of the command.
		/// </summary>
		[DataMember(Name = "Targets")]
		public System.Collections.Generic.List<object> Targets
		{
			get
			{
				return _targets;
			}
			set
			{
				// Keeps the caller's list reference rather than copying the items, so later
				// changes made through that list show up here too.
				_targets = value;;
			}
		}
		#endregion

	}
	#endregion
	#region MultitargetCommand_T classes
    /// <summary>
    /// The contract name has no placeholder for T, so every closed MultitargetCommand&lt;T&gt;
    /// serializes under the same name "MultitargetCommand_T".
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "MultitargetCommand_T")]
	public abstract class MultitargetCommand<T> : MultitargetCommand
		where T : class
	{

		#region Constructors

		/// <exclude/>
		protected MultitargetCommand()
		{

		}
		#endregion

	}
	#endregion
	#region Command_T classes
	/// <summary>
	/// The type argument is restricted to reference types and adds no members. Derived bases fix it
	/// to a collection type, for example IEnumerable&lt;XAttribute&gt; for
	/// CatalogHandlerAttributes.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "Command_T")]
	public abstract class Command<T> : Command
		where T : class
	{

		#region Constructors

		/// <exclude/>
		protected Command()
		{

		}
		#endregion

	}
	#endregion
	#region CatalogHandlerAttributes classes
	/// <summary>
	/// CatalogHandler commands that wait for IEnumerable{XAttribute} results.
	/// </summary>

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands", Name = "CatalogHandlerAttributes")]
    public abstract class CatalogHandlerAttributes : Command<System.Collections.Generic.IEnumerable<System.Xml.Linq.XAttribute>>
	{

		#region Constructors

		/// <exclude/>
		protected CatalogHandlerAttributes()
		{

		}
		#endregion

	}
	#endregion

	#endregion
}

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	#region Generic classes
	#region AttributeHandlerValueProvider classes

	/// <summary>
	/// Uses its own contract namespace and fixes T to IEnumerable&lt;string&gt;. It inherits the
	/// throwing Execute and CanExecute from Command.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic", Name = "AttributeHandlerValueProvider")]
	public abstract class AttributeHandlerValueProvider : Command<IEnumerable<string>>
	{

		#region Constructors

		/// <exclude/>
		protected AttributeHandlerValueProvider()
		{

		}
		#endregion

	}
	#endregion
	#region BaseTemplateTypesProvider classes
    /// <summary>
    /// Fixes T to List&lt;string&gt;, a concrete list rather than the plain enumerable used by the
    /// other string-based base.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic", Name = "BaseTemplateTypesProvider")]
	public abstract class BaseTemplateTypesProvider : Command<List<string>>
	{

		#region Constructors

		/// <exclude/>
		protected BaseTemplateTypesProvider()
		{

		}
		#endregion

	}
	#endregion

	#endregion
}
