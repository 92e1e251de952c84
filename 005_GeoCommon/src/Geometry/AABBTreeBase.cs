/*
 * Builds a bounding-volume hierarchy over 3D triangles and tests a segment against it. Build
 * reserves slot 0 of a flat node list. BuildBVHInternal then recursively sorts the triangles by
 * box center along X, Y or Z, chooses the split with the lowest surface-area-weighted cost, and
 * links children by index. HitTestIter walks the tree with an explicit stack, using the subclass's
 * IsHitRayToAABB for boxes and each triangle's own IsHit in leaves, and returns the first triangle
 * hit. HitTestInternal does the same walk recursively. Build must run first, since both walks
 * start at nodes[0].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Geo.Common.Geometry {
	/// <summary>
	/// Aabb tree.
	/// </summary>
	public abstract class AABBTreeBase<TVec3, TAabb, TSeg, TTri>
		where TVec3 : IVector3, IVector3Calcratable<TVec3>, new()	// 判定対象となるクラスの型指定
		where TAabb : IAABBox3D<TVec3>, new()
		where TSeg  : ISegment<TVec3>, new()
		where TTri  : ITriangle<TVec3, TAabb, TSeg>, new()
	{
		public const float DefaultTriangleCollisionCost = 1.27f;
		public const float DefaultAabbCollisionCost = 3.704f;
		
		private readonly TTri Invalid;
		
		private float triangleCollisionCost;
		private float aabbCollisionCost;
		
		private List<BVHNode> nodes;
		
		private int traverseCount;
		private int hitCount;
		private int polygonCount;
		
		// BVHBuild related
		private int nodeCount;
		private int usedNodeCount;
		private int height;
		
		protected abstract TAabb CreateAABbox3D(float _pos_x, float _pos_y, float _pos_z, float _scale_x, float _scale_y, float _scale_z);

		protected abstract TVec3 CreateVector3(float _x, float _y, float _z);

		protected abstract bool IsHitRayToAABB(TAabb _aabbox, TSeg _segment, out TVec3 _collidedPoint);

		protected abstract bool IsHitRayToTriangle(TTri _triangle, TSeg _segment, out TVec3 _collidedPoint);

		/// <summary>
		/// Axis sorter.
		/// </summary>
		private static readonly Comparison<TTri>[] axisSorter = new Comparison<TTri>[]
		{
			(TTri a, TTri b) => { return a.BBox.Position.X < b.BBox.Position.X ? -1 : 1; },
			(TTri a, TTri b) => { return a.BBox.Position.Y < b.BBox.Position.Y ? -1 : 1; },
			(TTri a, TTri b) => { return a.BBox.Position.Z < b.BBox.Position.Z ? -1 : 1; },
		};

		/// <summary>
		/// Makes tree leaf.
		/// </summary>
		/// <param name="polygons">Polygons.</param>
		/// <param name="node">Node.</param>
		private static void MakeLeaf(List<TTri> polygons, BVHNode node) {
			// A leaf has -1 in both child slots and holds the given list itself.
			node.children[0] = node.children[1] = -1;
			node.polygons = polygons;
		}
		
		#region Constructor
		public AABBTreeBase() : this(DefaultTriangleCollisionCost, DefaultAabbCollisionCost) {
			// do nothing
		}

		public AABBTreeBase(float triangleCollisionCost, float aabbCollisionCost) {
			this.Invalid = new TTri();
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;

			this.nodeCount = 0;
			this.usedNodeCount = 0;
			this.height = 0;

			// Children are stored as indices into this list, and slot 0 becomes the root.
			this.nodes = new List<BVHNode>();
			this.triangleCollisionCost = triangleCollisionCost;
			this.aabbCollisionCost = aabbCollisionCost;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// BVHのビルドを行います.
		/// </summary>
		/// <param name="polygons">Polygons.</param>
		public void Build(TTri[] polygons) {
			Build(polygons.ToList());
		}

		public void Build(List<TTri> polygons) {
			this.height = 0;
			this.usedNodeCount = 0;
			this.nodes.Add(null);
			
			// Sorts the given list in place; it needs at least one triangle, because the root box
			// starts from element 0.
			BuildBVHInternal(polygons, 0);
		}

		public virtual bool HitTest(TSeg ray, out TTri triangle) {
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;
			return HitTestIter(ray, out triangle);
		}
		#endregion

		#region Private Function
		private bool HitTestInternal(BVHNode node, TSeg ray, out TTri triangle) {
			++this.traverseCount;
			TVec3 collidedPoint;
			// Unlike the iterative walk, this one does not reset the counters, and it searches
			// child 0 fully before child 1 by recursion.
			if (IsHitRayToAABB(node.bbox, ray, out collidedPoint)) {
				if (node.polygons != null) {
					this.polygonCount += node.polygons.Count;
					
					for (int i = 0; i < node.polygons.Count; ++i) {
						// Any hit in the leaf ends the search and collidedPoint is discarded, so
						// the result is the first triangle in visit order, not the nearest one
						// along the ray.
						if (node.polygons[i].IsHit(ray, out collidedPoint)) {
							++this.hitCount;
							triangle = node.polygons[i];
							return true;
						}
					}
				}
					
				if (node.children[0] != -1) {
					if (HitTestInternal(this.nodes[node.children[0]], ray, out triangle)) {
						return true;
					}
				}
					
				if (node.children[1] != -1) {
					if (HitTestInternal(this.nodes[node.children[1]], ray, out triangle)) {
						return true;
					}
				}
			}

			triangle = this.Invalid;
			return false;
		}

		/// <summary>
		/// 三角形の含まれるBVHを走査し衝突判定を行います
		/// </summary>
		/// <returns><c>true</c>, if test iter was hited, <c>false</c> otherwise.</returns>
		/// <param name="ray">Ray.</param>
		/// <param name="triangle">Triangle.</param>
		public bool HitTestIter(TSeg ray, out TTri triangle) {
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;

			TVec3 collidedPoint;
			
			// height counts split nodes rather than depth. Each popped split node adds a net of
			// one stack entry, so height + 1 slots are enough.
			BVHNode[] stack = new BVHNode[this.height+1];
			int sp = 0;
			stack[sp] = this.nodes[0];
			++sp;
			
			while (sp != 0) {
				++this.traverseCount;
				
				--sp;
				BVHNode node = stack[sp];
				
				if (IsHitRayToAABB(node.bbox, ray, out collidedPoint)) {
					// bvh is leaf.
					if (node.polygons != null) {
						this.polygonCount += node.polygons.Count;
						
						for (int i = 0; i < node.polygons.Count; ++i) {
							if (node.polygons[i].IsHit(ray, out collidedPoint)) {
								++this.hitCount;
								triangle = node.polygons[i];
								return true;
							}
						}
					}
					
					// Pushing child 1 first makes child 0 pop next, which matches the recursive
					// order.
					if (node.children[1] != -1) {
						stack[sp] = this.nodes[node.children[1]];
						++sp;
					}
					
					if (node.children[0] != -1) {
						stack[sp] = this.nodes[node.children[0]];
						++sp;
					}
				}
			}
			
			triangle = this.Invalid;
			return false;
		}
		
		private void BuildBVHInternal(List<TTri> polygons, int nodeIndex) {
			var node = new BVHNode();
			this.nodes[nodeIndex] = node;
			
			node.bbox = CreateAABBoxFromTriangles(polygons);
			
			int bestAxis = -1;
			int bestSplitIndex = -1;
			
			if (polygons.Count >= 2) {
				// Cost of leaving all triangles in one leaf; a split must cost less than this to
				// be chosen.
				float bestSplitCost = this.triangleCollisionCost * polygons.Count;
				float surfaceArea   = node.bbox.SurfaceArea();
				
				var leftSurfaceAreaSum = new float[polygons.Count - 1];
				var splitCostInverv = this.triangleCollisionCost / surfaceArea;
				
				for (int axis = 0; axis < 3; ++axis) {
					// Sorting by box center on X, then Y, then Z makes each candidate split a cut
					// between a prefix and a suffix of the sorted list.
					polygons.Sort(axisSorter[axis]);
					
					var bbox = CreateAABbox3D(polygons[0].BBox.Position.X, polygons[0].BBox.Position.Y, polygons[0].BBox.Position.Z, polygons[0].BBox.Scale.X, polygons[0].BBox.Scale.Y, polygons[0].BBox.Scale.Z);
					for (int index = 0; index < leftSurfaceAreaSum.Length; ++index) {
						// 左から各三角形を足した際の面積を計算
						bbox = Merge(bbox, polygons[index].BBox);
						// Entry i holds the surface area of the box around triangles 0..i.
						leftSurfaceAreaSum[index] = Math.Abs(bbox.SurfaceArea());
					}

					// 右から各三角形を足した際の面積を計算して、左から計算した三角形と合わせて分割コストを計算
					bbox = CreateAABbox3D(polygons.Last().BBox.Position.X, polygons.Last().BBox.Position.Y, polygons.Last().BBox.Position.Z, polygons.Last().BBox.Scale.X, polygons.Last().BBox.Scale.Y, polygons.Last().BBox.Scale.Z);
					for (int index = leftSurfaceAreaSum.Length; index > 0; --index) {
						bbox = Merge(bbox, polygons[index].BBox);
						// Splitting at index puts index triangles on the left and Count-index on
						// the right. Example with the default costs: four triangles, parent area
						// 200, and left area 40 and right area 60 at index 2 give 2 * 3.704 +
						// (40*2 + 60*2) * 1.27 / 200 = 8.678. That is above the leaf cost of 5.08,
						// so this split is rejected.
						var splitCost = 2.0f * this.aabbCollisionCost + (leftSurfaceAreaSum[index-1] * index + Math.Abs(bbox.SurfaceArea()) * (polygons.Count-index)) * splitCostInverv;
						
						if (splitCost < bestSplitCost) {
							bestSplitCost  = splitCost;
							bestAxis       = axis;
							bestSplitIndex = index;
						}
					}
				}
			}
			
			++this.nodeCount;
			
			if (bestAxis == -1) {
				MakeLeaf(polygons, node);
			} else {
				// The Z pass leaves the list in Z order, so it is re-sorted by the chosen axis
				// before the split index is applied.
				polygons.Sort(axisSorter[bestAxis]);
				
				++usedNodeCount;
				node.children[0] = usedNodeCount;
				// Each reserved null keeps nodes.Count equal to usedNodeCount + 1, so the child
				// index is valid when the recursive call assigns it.
				nodes.Add(null);
				
				++usedNodeCount;
				node.children[1] = usedNodeCount;
				nodes.Add(null);
				
				var leftPolys  = new List<TTri>(polygons.Take(bestSplitIndex));
				var rightPolys = new List<TTri>(polygons.Skip(bestSplitIndex));
				
				BuildBVHInternal(leftPolys,  node.children[0]);
				BuildBVHInternal(rightPolys, node.children[1]);
				
				++this.height;
			}
		}

		public TAabb CreateAABBoxFromTriangles(List<TTri> triangles) {
			var bbox = CreateAABbox3D(triangles[0].BBox.Position.X, triangles[0].BBox.Position.Y, triangles[0].BBox.Position.Z,
			                          triangles[0].BBox.Scale.X, triangles[0].BBox.Scale.Y, triangles[0].BBox.Scale.Z);
			foreach (var t in triangles) {
				bbox = Merge(bbox, t.BBox);
			}
			return bbox;
		}

		public TAabb Merge(TAabb bbox1, TAabb bbox2) {
			var bbox1_min = bbox1.Position.Sub(bbox1.Scale.Multiply(0.5f));
			var bbox2_min = bbox2.Position.Sub(bbox2.Scale.Multiply(0.5f));

			var bbox1_max = bbox1_min.Add(bbox1.Scale);
			var bbox2_max = bbox2_min.Add(bbox2.Scale);

			var min_x = Math.Min(bbox1_min.X, bbox2_min.X);
			var min_y = Math.Min(bbox1_min.Y, bbox2_min.Y);
			var min_z = Math.Min(bbox1_min.Z, bbox2_min.Z);

			var max_x = Math.Max(bbox1_max.X, bbox2_max.X);
			var max_y = Math.Max(bbox1_max.Y, bbox2_max.Y);
			var max_z = Math.Max(bbox1_max.Z, bbox2_max.Z);

			var length = CreateVector3(max_x-min_x, max_y-min_y, max_z-min_z);
			var center = CreateVector3((max_x+min_x)*0.5f, (max_y+min_y)*0.5f, (max_z+min_z)*0.5f);
			// Boxes are a center plus a full size. Example: center (0,0,0) size 2 spans -1..1 on
			// X, and center (2,0,0) size 2 spans 1..3, so the merged box has center (1,0,0) and
			// size (4,2,2).
			return CreateAABbox3D(center.X, center.Y, center.Z, length.X, length.Y, length.Z);
		}
		#endregion

		#region Classes
		private class BVHNode {
			public TAabb bbox;
			/// <summary>
			/// -1 in both entries marks a leaf; otherwise they index into nodes and polygons is
			/// null.
			/// </summary>
			public int[] children;
			
			public List<TTri> polygons;
			
			public BVHNode() {
				this.bbox = new TAabb();
				this.children = new int[2];
			}
		};
		#endregion
	}
}
