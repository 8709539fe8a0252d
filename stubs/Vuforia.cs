// Stand-in for Vuforia (the camera and its tracker are a device, not rebuilt): a card target whose
// status the host sets, which calls the registered handlers.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		public Status CurrentStatus { get; private set; }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

		/// <summary>The tracker sees (or loses) the card.</summary>
		public void SetStatus(Status status)
		{
			Status previous = CurrentStatus;
			CurrentStatus = status;
			foreach (var h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
		}
	}
}
