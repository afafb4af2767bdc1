// Stand-in for the Vuforia SDK, which drives the device camera and which no registry serves. The
// host plays the camera: Report tells a design's TrackableBehaviour that it was found or lost.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia;

public class TrackerManager
{
    public static readonly TrackerManager Instance = new TrackerManager();
    readonly ObjectTracker objectTracker = new ObjectTracker();
    public T GetTracker<T>() where T : ObjectTracker => (T)objectTracker;
}

public class ObjectTracker
{
    public bool IsActive { get; private set; } = true;
    public bool Start() => IsActive = true;
    public void Stop() => IsActive = false;
}

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { NO_POSE, TRACKED }

    Status status;
    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

    // The camera found (TRACKED) or lost (NO_POSE) this design; a stopped tracker reports nothing.
    public void Report(Status newStatus)
    {
        if (!TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive)
            return;
        var previousStatus = status;
        status = newStatus;
        foreach (var handler in handlers)
            handler.OnTrackableStateChanged(previousStatus, newStatus);
    }
}
