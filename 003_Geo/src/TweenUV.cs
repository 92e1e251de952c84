/*
 * Scrolls the main texture offset of one or more materials along an animation curve. In Awake each
 * data entry resolves its material and records the starting offset. In Update it advances its own
 * clock, and in OnDestroy it restores the starting offset. The component forwards these three
 * Unity calls to every entry in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenUV : MonoBehaviour
{
	[System.Serializable]
	public class TweenUVData
	{
		public enum Style
		{
			Once = 0,
			Loop =1,
		}
		public bool enabled = true;
		public Material targetMat = null;
		public Vector2 from = Vector2.zero;
		public Vector2 to = Vector2.zero;
		public Style style = Style.Loop;
		public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));

		private float deltaTime = 0.0f;
		private bool b_is_target_check = false;

		private Vector2 start_offset = Vector2.one;
		private Keyframe[] curve_keyframes = null;

		/// <summary>
		/// Runs at most once per entry. The assigned material is replaced by the renderer's own
		/// material only when that material is an instanced copy whose name contains the assigned
		/// material's name.
		/// </summary>
		private void check_and_reassign_target_mat(GameObject _parent)
		{
			if(b_is_target_check)
			{
				return;
			}
			b_is_target_check = true;

			var origin_mat = skinned_or_mesh_renderer_material(_parent);

			if(null == origin_mat)
			{
				return;
			}

			if(false == origin_mat.name.Contains("(Instance)"))
			{
				return;
			}

			if(false == origin_mat.name.Contains(targetMat.name))
			{
				return;
			}

			targetMat = origin_mat;
		}

		private Material skinned_or_mesh_renderer_material(GameObject _parent)
		{
			// A SkinnedMeshRenderer takes priority over a MeshRenderer on the same object.
			var skin = _parent.GetComponent<SkinnedMeshRenderer>();
			if(null != skin)
			{
				return skin.material;
			}

			var mesh = _parent.GetComponent<MeshRenderer>();
			if(null != mesh)
			{
				return mesh.material;
			}
			return null;
		}


		internal void Awake(GameObject _parent)
		{
			if(null != targetMat)
			{
				//あるゲームオブジェクトからMaterialを参照した場合、ゲームオブジェクトが消えるとMaterialも消えてしまう。
				//そこで、自分の親にゲームオブジェクトがあるならばそこから有効なマテリアルを参照してきて、切り替えるやり方をする。

				check_and_reassign_target_mat(_parent);

				start_offset = targetMat.mainTextureOffset;
			}
			curve_keyframes = animationCurve.keys;
		}

		internal void Update()
		{
			if(enabled == false)
			{
				return;
			}

			deltaTime += Time.deltaTime;
            // In Once style, the entry disables itself after its clock passes the last key time,
            // but this frame's offset is still written. In Loop style, the clock jumps back to the
            // first key's time; with keys at 0 and 1 and the clock at 1.02, evaluation restarts at
            // 0.
            if(style == Style.Once && curve_keyframes[animationCurve.length - 1].time < deltaTime)
			{
				enabled = false;
			}

            if(style == Style.Loop && curve_keyframes[animationCurve.length - 1].time < deltaTime)
			{
				deltaTime = curve_keyframes[0].time;
			}

			if(targetMat != null)
			{
				float rate = animationCurve.Evaluate(deltaTime);
				// The offset is to scaled by the curve value, so a rate of 0.5 with to at (0.2, 0)
				// gives (0.1, 0).
				Vector2 offset = to * rate;
				targetMat.mainTextureOffset = offset;
			}
		}

		internal void OnDestroy()
		{
			if(null != targetMat)
			{
				targetMat.mainTextureOffset = start_offset;
			}
		}

	}

	[SerializeField]
	List<TweenUVData> m_DataList = new List<TweenUVData>();

	public List<TweenUVData> TweenUVDataList
	{
		get { return m_DataList; }
	}

	void Awake()
	{
		for(int i = 0; i < m_DataList.Count; ++i)
		{
			m_DataList[i].Awake(gameObject);
		}
	}
	void Update()
	{
		for(int i = 0; i < m_DataList.Count; ++i)
		{
			m_DataList[i].Update();
		}
	}
	void OnDestroy()
	{

		for(int i = 0; i < m_DataList.Count; ++i)
		{
			m_DataList[i].OnDestroy();
		}


	}
}
