using UnityEngine;

public class UIChaser : MonoBehaviour {
    /// <summary>
    /// Object this UI element chases after
    /// </summary>
    GameObject m_trackedObj;

    /// <summary>
    /// Offset from this object's origin to tracked object's origin.
    /// </summary>
    Vector3 m_offset = Vector3.zero;

    public void TrackObj(GameObject trackedObj) {
        TrackObj(trackedObj, Vector3.zero);
    }

    /// <summary>
    /// Tells this object which object to track.
    /// </summary>
    /// <param name="trackedObj">Object to track.</param>
    /// <param name="offset">Offset from the position of this object to the position of trackedObj.</param>
    public void TrackObj(GameObject trackedObj, Vector3 offset) {
        m_trackedObj = trackedObj;
        m_offset = offset;
    }

    /// <summary>
    /// World position is taken to game-camera screen space, then to UI space, every frame.
    /// </summary>
    private void Update() {
        //if we lost an object to track or don't have a valid camera or UIManager, skip this update
        if (m_trackedObj == null || gameObject == null || UIManager.Instance == null || CameraManager.Instance == null || CameraManager.Instance.GameCamera == null) {
            return;
        }

        //calculate position
        Vector3 trackScreenPos = CameraManager.Instance.GameCamera.WorldToScreenPoint(m_trackedObj.transform.position);
        // The offset is in UI units, added after conversion. Example on a 1920x1080 screen: screen
        // (960,540) becomes (0,0), plus the offset.
        transform.position = UIManager.Instance.ScreentoWorldPos(trackScreenPos) + m_offset;
    }
}
