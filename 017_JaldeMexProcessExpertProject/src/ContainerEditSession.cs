namespace JaldeMex.ProcessExpert.Project
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using JaldeMex.ProcessExpert.FoundationEssentials;
	using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
	using JaldeMex.ProcessExpert.FoundationEssentials.Services;

	/// <summary>
	/// Provides methods to register edit sessions for particular container
	/// </summary>
	public static class ContainerEditSession
	{
		/// <summary>
		/// The edit session ids
		/// </summary>
		private static readonly IDictionary<string, bool> EditSessionIds = new Dictionary<string, bool>();

		/// <summary>
		/// The project ids
		/// </summary>
		private static readonly IDictionary<Guid, string> ProjectIds = new Dictionary<Guid, string>();

		/// <summary>
		/// The lock counts per system and project
		/// </summary>
		private static readonly IDictionary<string, int> LockedObjects = new Dictionary<string, int>();

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public static void Clear()
		{
			lock (LockedObjects)
			{
				EditSessionIds.Clear();
				ProjectIds.Clear();
				LockedObjects.Clear();
			}
		}

		/// <summary>
		/// Clears the specified system id.
		/// </summary>
		/// <param name="projectKey">The project key.</param>
		public static void Clear(long projectKey)
		{
			// Keys are the system name followed directly by the project key, so one project in two
			// systems gets two separate counters.
			var key = SvcExecutionContext.Current.Info.System + projectKey.ToString();

			// Every method locks on LockedObjects, so all three dictionaries change together under
			// that single lock.
			lock (LockedObjects)
			{
				if (LockedObjects.ContainsKey(key))
				{
					LockedObjects.Remove(key);
				}

				if (EditSessionIds.ContainsKey(key))
				{
					EditSessionIds.Remove(key);
				}

				// Only the current caller's session mapping is removed; mappings held by other
				// sessions for this key stay and are ignored later because the counter is gone.
				if (ProjectIds.ContainsKey(SvcExecutionContext.Current.Info.CallerId))
				{
					ProjectIds.Remove(SvcExecutionContext.Current.Info.CallerId);
				}
			}
		}

		/// <summary>
		/// Called when frame session termination.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="notification">The notification.</param>
		[Subscribe(Source = typeof(object), Message = typeof(SessionTerminationNotification))]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added becaue of structure of event subscriber")]
		[SuppressMessage("StyleCop.CSharp.CsParser", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
		public static void OnFrameSessionTermination(object source, SessionTerminationNotification notification)
		{
			lock (LockedObjects)
			{
				// Only refinement-type sessions release a lock here; other session terminations
				// leave the counters unchanged.
				if (notification.SessionType == SessionType.GenerationRefinement || notification.SessionType == SessionType.Refinement)
				{
					if (ProjectIds.ContainsKey(notification.SessionId))
					{
						var singleID = ProjectIds[notification.SessionId];
						if (LockedObjects.ContainsKey(singleID))
						{
							// The counter is one less than the number of open sessions, so the
							// first session registered sits at 0. Example: two sessions give 1,
							// one ends giving 0 (single session again), the last ends giving -1
							// and the key is dropped.
							LockedObjects[singleID] -= 1;
							if (LockedObjects[singleID] < 0)
							{
								LockedObjects.Remove(singleID);
								EditSessionIds.Remove(singleID);
							}
							else if (LockedObjects[singleID] == 0)
							{
								EditSessionIds[singleID] = true;
							}
						}

						// The session mapping is removed even when its key was already cleared, so
						// a session never decrements twice.
						ProjectIds.Remove(notification.SessionId);
					}
				}
			}
		}

		/// <summary>
		/// Registers the refinement session.
		/// </summary>
		/// <param name="projectKey">The project key.</param>
		public static void RegisterRefinementSession(long projectKey)
		{
			RegisterContainerSession(SvcExecutionContext.Current.Info.CallerId, projectKey);
		}

		/// <summary>
		/// Registers the generation session.
		/// </summary>
		/// <param name="projectKey">The project key.</param>
		public static void RegisterGenerationSession(long projectKey)
		{
			RegisterContainerSession(SvcExecutionContext.Current.Info.InvocationInfo.InvocationId, projectKey);
		}

		/// <summary>
		/// Check whether multiple edit session is there.
		/// </summary>
		/// <param name="projectKey">The project key.</param>
		/// <returns>true if multiple edit sessions are going on for the sysytem and project.</returns>
		public static bool IsMultipleEditSession(long projectKey)
		{
			// Throws KeyNotFoundException when no session was registered for this system and
			// project.
			lock (LockedObjects)
			{
				var key = SvcExecutionContext.Current.Info.System + projectKey.ToString();

				// revert the value for function uses
				return !EditSessionIds[key];
			}
		}

		/// <summary>
		/// Registers the container session.
		/// </summary>
		/// <param name="sessionGuid">The session GUID.</param>
		/// <param name="projectKey">The project key for the given database.</param>
		private static void RegisterContainerSession(Guid sessionGuid, long projectKey)
		{
			lock (LockedObjects)
			{
				string key = SvcExecutionContext.Current.Info.System + projectKey.ToString();
				// A repeated registration by the same session for the same key is counted once; for
				// another key it keeps its first key but still raises the counter below.
				string registeredKey;
				if (ProjectIds.TryGetValue(sessionGuid, out registeredKey) && registeredKey == key && LockedObjects.ContainsKey(key))
				{
					return;
				}

				if (!ProjectIds.ContainsKey(sessionGuid))
				{
					ProjectIds.Add(sessionGuid, key);
				}

				if (!LockedObjects.ContainsKey(key))
				{
					// The first session starts the counter at 0 and marks the key as a single edit
					// session; each later one adds 1 and marks it as shared.
					LockedObjects.Add(key, 0);
					EditSessionIds.Add(key, true);
				}
				else
				{
					LockedObjects[key]++;
					EditSessionIds[key] = false;
				}
			}
		}
	}
}
