/*
 * Start registers this component with the TrackableBehaviour on its own object, if there is one.
 * Each later change into a found status then sends the target's name to UserModel under the
 * FoundID key, which raises its valueUpdateEvent.
 */
using FenraTo.UI;
using UnityEngine;
using Vuforia;

/// <summary>
/// 识别图事件：找到目标时把目标名称作为FoundID发给UserModel
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour != null)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // A move from TRACKED to EXTENDED_TRACKED sends the same name again.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            ModelMgr.Instance.GetModel<UserModel>().UpdateValue(Names.FoundID, mTrackableBehaviour.TrackableName);
        }
    }
}
