/*
 * Turns this object each time the billboard manager invokes its callback with a camera, so that
 * its forward axis points along the line from that camera to the object. The callback is added in
 * Awake and removed in OnDestroy, and the removal happens only while the manager still exists.
 */
using UnityEngine;

public class BillboardGEO : MonoBehaviour
{
	[System.Serializable]
	private class DirectionEnable
	{
		public bool x = true;
		public bool y = true;
		public bool z = true;
	}

	[SerializeField]
	private DirectionEnable directionEnable = new DirectionEnable();
	[SerializeField]
	public Vector3 localRotation;

	void Awake()
	{
		SingletonMonoBehaviour<BillboardManager>.Instance.AddCallback(call_back);
	}

	void call_back(Camera _cam)
	{
		if(enabled == false)
		{
			return;
		}
		if(null == transform)
		{
			return;
		}

		Quaternion look_rotation = Quaternion.LookRotation(this.transform.position - _cam.transform.position);
		Vector3 euler_angles = look_rotation.eulerAngles;

		// Disabled axes are zeroed in the look rotation's Euler angles before the fixed
		// localRotation offset is added, so the offset still applies on a locked axis.
		if(false == directionEnable.x)
		{
			euler_angles.x = 0.0f;
		}
		if(false == directionEnable.y)
		{
			euler_angles.y = 0.0f;
		}
		if(false == directionEnable.z)
		{
			euler_angles.z = 0.0f;
		}

		euler_angles += localRotation;

		this.transform.rotation = Quaternion.Euler(euler_angles);


	}

    void OnDestroy()
    {
        if(SingletonMonoBehaviour<BillboardManager>.IsEntity)
        {
            SingletonMonoBehaviour<BillboardManager>.Instance.DeleteCallback(call_back);
        }
    }
}
