using UnityEngine;

[RequireComponent(typeof(AudioListener))]
public class RotationSyncedAudioListener : MonoBehaviour {
    [SerializeField]
    private Transform sync_target;

    public static RotationSyncedAudioListener CreateGameObject(Transform _parent)
    {
        GameObject gameObject = new GameObject("RotationSyncedAudioListener");
        gameObject.transform.SetParent(_parent);
        RotationSyncedAudioListener result = gameObject.AddComponent<RotationSyncedAudioListener>();
        return result;
    }

    private void Awake()
    {
        // Removes every other listener, along with its sync component, because Unity expects only
        // one active AudioListener.
        AudioListener[] array = UnityEngine.Object.FindObjectsOfType<AudioListener>();
        if (array == null || array.Length == 0)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            AudioListener audioListener = array[i];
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
