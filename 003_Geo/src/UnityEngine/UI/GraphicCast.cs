/*
 * A Graphic that clears its mesh, so it draws nothing but still receives raycasts.
 */
using UnityEngine.EventSystems;
using UnityEngine;
namespace UnityEngine.UI
{
	/// Unityの仕様 透明度0でもhitTestがかかってしまうので
	/// そのままTrueで送ると悲しいことになる
	public class GraphicCast : Graphic {
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			base.OnPopulateMesh(vh);
			vh.Clear();
		}
	}
}
