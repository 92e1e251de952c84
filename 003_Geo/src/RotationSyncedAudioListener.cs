/*
 * Keeps a single audio listener in the scene that turns with a chosen transform. Awake destroys
 * every other AudioListener along with its RotationSyncedAudioListener. Each LateUpdate copies the
 * sync target's rotation, while position follows the parent.
 */
using UnityEngine;

[RequireComponent(typeof(AudioListener))]
public class RotationSyncedAudioListener : MonoBehaviour {
    [SerializeField]
    private Transform sync_target;

    public static RotationSyncedAudioListener CreateGameObject(Transform _parent)
    {
        GameObject listener_object = new GameObject("RotationSyncedAudioListener");
        listener_object.transform.SetParent(_parent);
        // RequireComponent makes AddComponent also attach the AudioListener this component needs.
        RotationSyncedAudioListener result = listener_object.AddComponent<RotationSyncedAudioListener>();
        return result;
    }

    private void Awake()
    {
        AudioListener[] listeners = UnityEngine.Object.FindObjectsOfType<AudioListener>();
        if (listeners == null || listeners.Length == 0)
        {
            return;
        }
        for (int i = 0; i < listeners.Length; i++)
        {
            AudioListener audioListener = listeners[i];
            // The listener on this object is kept; listeners elsewhere lose both components, but
            // their GameObjects remain.
            if (!(audioListener.gameObject == base.gameObject))
            {
                RotationSyncedAudioListener component = audioListener.GetComponent<RotationSyncedAudioListener>();
                if (component != null)
                {
                    UnityEngine.Object.Destroy(component);
                }
                UnityEngine.Object.Destroy(audioListener);
            }
        }
    }

    private void LateUpdate()
    {
        // Without a target set, the rotation is left as it is.
        if (this.sync_target == null)
        {
            return;
        }
        base.transform.rotation = this.sync_target.rotation;
    }

    public void SetSyncTarget(Transform _target)
    {
        this.sync_target = _target;
    }
}
