/*
 * Projects a shadow under a two-node body. Each frame it casts a ray down from the midpoint of
 * this transform and a second node, places the shadow on the ground hit, stretches it along their
 * horizontal offset and fades it with height. SetSecondNode and SetControllTransform must both run
 * before anything shows. Beyond hide_limit, or with no ground hit, the shadow is hidden.
 */
using System;
using UnityEngine;

public class FlexibleShadowProjector : MonoBehaviour
{
	private const float centimeter_to_meter = 0.01f;
	private const string mat_proparty_name = "_Alpha";

	private Transform second_node;
	private Transform controll_transform;
	private float hide_limit;
	
	private Material controll_material;
	private float reciprocal_alpha_density;

	private Ray ray							= default(Ray);

	private Vector3 shadow_min_size			= Vector3.one;

	public void SetSecondNode(Transform _second_node)
	{
		second_node = _second_node;
	}
	
	public void SetControllTransform(Transform _shadow, float _hide_limit, Vector3 _shadow_min_size)
	{
		if(null == _shadow)
		{
			return;
		}

		_shadow.SetParent(transform);
		controll_transform = _shadow;
		hide_limit = _hide_limit;
		// Alpha is 1 minus the hit distance over hide_limit, e.g. 500 below with a limit of 2000
		// gives 0.75.
		reciprocal_alpha_density = 1.0f / _hide_limit;
		shadow_min_size = _shadow_min_size;

		MeshRenderer mesh = _shadow.GetComponent<MeshRenderer>();

		if(null == mesh)
		{
			return;
		}
		
		controll_material = mesh.material;
	}

	private void LateUpdate()
	{
		if(null == controll_transform || null == second_node)
		{
			return;
		}
		
		ray.direction = Vector3.down;
		Vector3 mid = new Vector3((transform.position.x + second_node.position.x) * 0.5f,
		                          (transform.position.y + second_node.position.y) * 0.5f,
		                          (transform.position.z + second_node.position.z) * 0.5f);
		ray.origin = mid;

		int mask = Layer.MaskFromType(Layer.Type.Ground) + Layer.MaskFromType(Layer.Type.Ground_Moving);
		RaycastHit hit;
		bool hit_flag = Physics.Raycast(ray, out hit, float.MaxValue, mask);

		if(!hit_flag || hit.distance >= hide_limit)
		{
			controll_transform.gameObject.SetActive(false);
			return;
		}

		controll_transform.gameObject.SetActive(true);

		// Calculate rotation.
		Vector3 to_second_node = second_node.position - transform.position;
		to_second_node.y = 0.0f;
		// Length is the horizontal node gap times 0.01 plus the minimum, e.g. 300 apart with a
		// minimum z of 4 gives 7.
		controll_transform.localScale = new Vector3(shadow_min_size.x, shadow_min_size.y, to_second_node.magnitude * centimeter_to_meter + shadow_min_size.z);
		controll_transform.rotation    = Quaternion.LookRotation( to_second_node );
		controll_transform.position    = hit.point + new Vector3( 0.0f, 1.0f, 0.0f ); // Head offset.
		
		if(null != controll_material)
		{
			controll_material.SetFloat(mat_proparty_name, 1.0f - hit.distance * reciprocal_alpha_density);
		}
	}
}
