/*
 * Notification item that carries a single frame identifier as a Guid.
 */
using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Topology.Commands.Notifications
{
	[DataContract(Name = "DisconnectNotification", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Notifications")]
	public class DisconnectNotification : NotificationItemBase
	{
		private Guid _frameid;

		/// <summary>
		/// Guid is a value type, so an omitted FrameId deserializes as Guid.Empty rather than null.
		/// </summary>
		[DataMember(Name = "FrameId")]
		public Guid FrameId
		{
			get { return _frameid; }
			set { _frameid = value; }
		}
	}
}
