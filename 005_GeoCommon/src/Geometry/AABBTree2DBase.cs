/*
 * Builds a bounding-volume hierarchy over 2D triangles and finds a triangle containing a point.
 * Build reserves slot 0 of a flat node list. BuildBVHInternal then recursively sorts the triangles
 * by box center along X or Y, picks the cheapest split by an area-weighted cost, and links the
 * children by index into that list. HitTestIter walks the tree depth-first with an explicit stack
 * and returns the first leaf triangle whose IsHit accepts the point. Subclasses supply box and
 * vector construction, and Build must run before a hit test because the walk starts at nodes[0].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Geo.Common.Geometry {
	/// <summary>
	/// Each triangle's BBox is read with Position as the box center and Scale as its full width and
	/// height. The query counters describe only the last hit test.
	/// </summary>
	public abstract class AABBTree2DBase<TVec2, TAabb, TTri>
		where TVec2 : IVector2, new()
		where TAabb : IAABBox2D<TVec2>, new()
		where TTri	: ITriangle2D<TVec2, TAabb>, new()
	{
		public const float DefaultTriangleCollisionCost = 3.27f;
		public const float DefaultAabbCollisionCost = 1.004f;

		private float triangleCollisionCost;
		private float aabbCollisionCost;

		private List<BVHNode> nodes;
		private int nodeCount;
		private int usedNodeCount;
		private int treeHeight;

		private int traverseCount;
		private int hitCount;
		private int polygonCount;

		public readonly TTri Invalid;

		protected abstract TAabb CreateAABbox2D(float _pos_x, float _pos_y, float _scale_x, float _scale_y);

		protected abstract TVec2 CreateVector2(float _x, float _y);

		/// <summary>
		/// Axis sorter.
		/// </summary>
		private static readonly Comparison<TTri>[] axisSorter = new Comparison<TTri>[]
		{
			(TTri a, TTri b) => { return a.BBox.Position.X < b.BBox.Position.X ? -1 : 1; },
			(TTri a, TTri b) => { return a.BBox.Position.Y < b.BBox.Position.Y ? -1 : 1; },
		};

		/// <summary>
		/// MakeLeaf the specified polygons and node.
		/// </summary>
		/// <param name="polygons">Polygons.</param>
		/// <param name="node">Node.</param>
		private static void MakeLeaf(List<TTri> polygons, BVHNode node) {
			// A leaf has -1 in both child slots and keeps the given list itself rather than a
			// copy.
			node.children[0] = node.children[1] = -1;
			node.polygons = polygons;
		}
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the AABBTree2DBase class.
		/// </summary>
		public AABBTree2DBase() {
			this.nodes = new List<BVHNode>();
			this.usedNodeCount = 0;
			this.treeHeight = 0;

			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;

			// Default-constructed triangle returned through the out parameter when nothing is hit.
			this.Invalid = new TTri();

			triangleCollisionCost = DefaultTriangleCollisionCost;
			aabbCollisionCost     = DefaultAabbCollisionCost;
		}

		public AABBTree2DBase(float _triangleCollisionCost, float _aabbCollisionCost) {
			this.nodes = new List<BVHNode>();
			this.usedNodeCount = 0;
			this.treeHeight = 0;
			
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;

			this.Invalid = new TTri();

			triangleCollisionCost = _triangleCollisionCost;
			aabbCollisionCost     = _aabbCollisionCost;
		}
		#endregion

		#region Public Methods
		public virtual bool HitTest(TVec2 point, out TTri triangle) {
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;
			return HitTestIter(point, out triangle);
		}

		public bool HitTestIter(TVec2 point, out TTri triangle) {
			this.traverseCount = 0;
			this.hitCount = 0;
			this.polygonCount = 0;

			// treeHeight counts split nodes, not depth. Each popped split node removes one entry
			// and adds two, so the stack never needs more than treeHeight + 1 slots.
			BVHNode[] stack = new BVHNode[this.treeHeight+1];
			int sp = 0;
			stack[sp] = this.nodes[0];
			++sp;

			while (sp != 0) {
				++this.traverseCount;

				--sp;
				BVHNode node = stack[sp];
				
				if (node.bbox.IsHit(point)) {
					// bvh is leaf.
					if (node.polygons != null) {
						this.polygonCount += node.polygons.Count;
						for (int i = 0; i < node.polygons.Count; ++i) {
							// The first triangle that contains the point ends the search, so
							// overlapping triangles resolve by visit order.
							if (node.polygons[i].IsHit(point)) {
								++this.hitCount;
								triangle = node.polygons[i];

								return true;
							}
						}
					}

					// Child 1 is pushed first so that child 0 is popped and searched first.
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

		/// <summary>
		/// Build the specified polygons.
		/// </summary>
		/// <param name="polygons">Polygons.</param>
		public void Build(TTri[] polygons) {
			Build(polygons.ToList());
		}
		
		public void Build(List<TTri> polygons) {
			this.treeHeight = 0;
			this.usedNodeCount = 0;
			this.nodes.Add(null);
			
			// The list is sorted in place during the build and must hold at least one triangle,
			// since the root box starts from element 0.
			BuildBVHInternal(polygons, 0);
		}
		#endregion
		
		#region Private Methods
		private void BuildBVHInternal(List<TTri> polygons, int nodeIndex) {
			var node = new BVHNode();
			this.nodes[nodeIndex] = node;
			
			node.bbox = CreateAABBoxFromTriangles(polygons);
			
			int bestAxis = -1;
			int bestSplitIndex = -1;
			
			if (polygons.Count >= 2) {
				// Cost of keeping every triangle in one leaf; a split is chosen only if it is
				// cheaper than this.
				float bestSplitCost = triangleCollisionCost * polygons.Count;
				float surfaceArea   = node.bbox.Area();
				
				// Entry i will hold the area of the box around triangles 0..i.
				var leftSurfaceAreaSum = new float[polygons.Count - 1];
				var splitCostInverv = triangleCollisionCost / surfaceArea;
				
				for (int axis = 0; axis < 2; ++axis) {
					polygons.Sort(axisSorter[axis]);
					
					var bbox = CreateAABbox2D(polygons[0].BBox.Position.X, polygons[0].BBox.Position.Y, polygons[0].BBox.Scale.X, polygons[0].BBox.Scale.Y);
					for (int index = 0; index < leftSurfaceAreaSum.Length; ++index) {
						// 左から各三角形を足した際の面積を計算
						bbox = MergeAABB(bbox, polygons[index].BBox);
						leftSurfaceAreaSum[index] = Math.Abs(bbox.Area());
					}

					// 右から各三角形を足した際の面積を計算して、左から計算した三角形と合わせて分割コストを計算
					bbox = CreateAABbox2D(polygons.Last().BBox.Position.X, polygons.Last().BBox.Position.Y, polygons.Last().BBox.Scale.X, polygons.Last().BBox.Scale.Y);
					for (int index = leftSurfaceAreaSum.Length; index > 0; --index) {
						bbox = MergeAABB(bbox, polygons[index].BBox);
						// Splitting at index puts triangles 0..index-1 on the left and the rest on
						// the right. Example with the default costs: four triangles, parent area
						// 100, and left area 20 and right area 30 at index 2 give 2 * 1.004 +
						// (20*2 + 30*2) * 3.27 / 100 = 5.278. That is below the leaf cost of
						// 13.08, so the split wins.
						var splitCost = 2.0f * aabbCollisionCost + (leftSurfaceAreaSum[index-1] * index + Math.Abs(bbox.Area()) * (polygons.Count-index)) * splitCostInverv;
						
						if (splitCost < bestSplitCost) {
							bestSplitCost  = splitCost;
							bestAxis       = axis;
							bestSplitIndex = index;
						}
					}
				}
			}
			
			++nodeCount;
			
			if (bestAxis == -1) {
				MakeLeaf(polygons, node);
			} else {
				// The axis loop leaves the list in Y order, so it is re-sorted by the winning axis
				// before bestSplitIndex is applied.
				polygons.Sort(axisSorter[bestAxis]);
				
				++usedNodeCount;
				node.children[0] = usedNodeCount;
				// nodes.Count stays at usedNodeCount + 1, so each child index has a null slot
				// ready for the recursive call to fill.
				nodes.Add(null);
				
				++usedNodeCount;
				node.children[1] = usedNodeCount;
				nodes.Add(null);
				
				var leftPolys  = new List<TTri>(polygons.Take(bestSplitIndex));
				var rightPolys = new List<TTri>(polygons.Skip(bestSplitIndex));
				
				BuildBVHInternal(leftPolys,  node.children[0]);
				BuildBVHInternal(rightPolys, node.children[1]);
				
				++this.treeHeight;
			}
		}
		
		public TAabb CreateAABBoxFromTriangles(List<TTri> triangles) {
			var bbox = CreateAABbox2D(triangles[0].BBox.Position.X, triangles[0].BBox.Position.Y, triangles[0].BBox.Scale.X, triangles[0].BBox.Scale.Y);
			foreach (var t in triangles) {
				bbox = MergeAABB(bbox, t.BBox);
			}
			return bbox;
		}
		
		public TAabb MergeAABB(TAabb bbox1, TAabb bbox2) {
			var bbox1_half_x = bbox1.Scale.X * 0.5f;
			var bbox2_half_x = bbox2.Scale.X * 0.5f;
			var bbox1_half_y = bbox1.Scale.Y * 0.5f;
			var bbox2_half_y = bbox2.Scale.Y * 0.5f;

			var pos_x = Math.Min(bbox1.Position.X - bbox1_half_x, bbox2.Position.X - bbox2_half_x);
			var pos_y = Math.Min(bbox1.Position.Y - bbox1_half_y, bbox2.Position.Y - bbox2_half_y);

			var right  = Math.Max(bbox1.Position.X + bbox1_half_x, bbox2.Position.X + bbox2_half_x);
			var bottom = Math.Max(bbox1.Position.Y + bbox1_half_y, bbox2.Position.Y + bbox2_half_y);

			var w = Math.Abs(right - pos_x);
			var h = Math.Abs(bottom - pos_y);

			// Example: center (0,0) size (2,2) spans x -1..1, and center (3,0) size (2,2) spans
			// 2..4, so the merged box has center x 1.5 and width 5.
			return CreateAABbox2D(pos_x + w * 0.5f, pos_y + h * 0.5f, w, h);
		}
		#endregion

		#region Classes
		private class BVHNode {
			public TAabb bbox;
			/// <summary>
			/// In a split node these index into nodes and polygons stays null.
			/// </summary>
			public int[] children;
			
			public List<TTri> polygons;
			
			public BVHNode() {
				this.bbox = new TAabb();
				this.children = new int[2];
			}
		};
		
		private class HitHistory {
			private float x1, y1, x2, y2;
			private float px, py;
			
			public HitHistory(float _x, float _y, float _w, float _h, float _px, float _py) {
				this.x1 = _x;
				this.y1 = _y;
				this.x2 = _x + _w;
				this.y2 = _y + _h;
				this.px = _px;
				this.py = _py;
			}
		}
		#endregion
	}
}
