// Stand-in for Vuforia (the AR engine and camera): a plain stand-in. Targets are "seen" by the
// player's `see TARGET` command while the camera is started and their dataset is active.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_TRIGGERAUTO,
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        internal bool started;

        public bool Start()
        {
            started = true;
            Debug.Log("CameraDevice.Start");
            return true;
        }

        public bool Stop()
        {
            started = false;
            Debug.Log("CameraDevice.Stop");
            return true;
        }

        /// <summary>
        /// Only logs and reports success; no focus is changed, whereas Vuforia applies the mode to
        /// the device camera.
        /// </summary>
        public bool SetFocusMode(FocusMode mode)
        {
            Debug.Log("CameraDevice.SetFocusMode " + mode);
            return true;
        }
    }

    public class VuforiaUnity
    {
        public enum StorageType
        {
            STORAGE_APP,
            STORAGE_APPRESOURCE,
            STORAGE_ABSOLUTE
        }
    }

    public static class VuforiaRuntimeUtilities
    {
        /// <summary>
        /// Always true in this stub, whereas Vuforia reports whether it is actually enabled for the
        /// app.
        /// </summary>
        public static bool IsVuforiaEnabled()
        {
            return true;
        }
    }

    public abstract class Tracker
    {
    }

    public class ObjectTracker : Tracker
    {
        internal readonly List<DataSet> active = new List<DataSet>();

        public DataSet CreateDataSet()
        {
            return new DataSet();
        }

        public bool ActivateDataSet(DataSet dataSet)
        {
            if (!active.Contains(dataSet))
            {
                active.Add(dataSet);
            }
            return true;
        }
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        internal readonly ObjectTracker objectTracker = new ObjectTracker();

        public T GetTracker<T>() where T : Tracker
        {
            return objectTracker as T;
        }
    }

    public class DataSet
    {
        internal readonly List<TrackableBehaviour> trackables = new List<TrackableBehaviour>();

        /// <summary>
        /// Makes one "New Game Object" per ImageTarget of the dataset XML; false when it can't be read.
        /// </summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            // The storage type is ignored and the path is read as a plain file path, whereas
            // Vuforia resolves the path according to the storage type.
            var doc = new XmlDocument { XmlResolver = null };
            try
            {
                doc.Load(path);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to load dataset " + path + ": " + e.Message);
                return false;
            }
            foreach (XmlElement target in doc.GetElementsByTagName("ImageTarget"))
            {
                var behaviour = new GameObject().AddComponent<ImageTargetBehaviour>();
                behaviour.TrackableName = target.GetAttribute("name");
                trackables.Add(behaviour);
            }
            return true;
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            LIMITED,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        [NonSerialized] private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; internal set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>
        /// One sighting: the handlers of the target in an active dataset are told it was found.
        /// </summary>
        internal static bool See(string targetName)
        {
            if (!CameraDevice.Instance.started)
            {
                return false;
            }
            List<TrackableBehaviour> seen = TrackerManager.Instance.objectTracker.active.SelectMany(d => d.trackables)
                .Where(t => t != null && t.TrackableName == targetName).ToList();
            foreach (TrackableBehaviour t in seen)
            {
                t.handlers.ToList().ForEach(h => h.OnTrackableStateChanged(Status.NO_POSE, Status.TRACKED));
            }
            return seen.Count > 0;
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
    }

    /// <summary>
    /// Hides a target's editor mesh in Unity; nothing to hide here.
    /// </summary>
    public class TurnOffBehaviour : MonoBehaviour
    {
    }
}
