using System.Collections.Generic;

using Geo.Common.Geometry;

namespace Geo.Common.Navigation
{
	public abstract partial class NavigationMasterBase<TVec3, TVec2, TTri, TTri2, TAabb, TAabb2D, TSeg, TAabbTree>
	{
		/// <summary>
		/// For each node, the edge it shares with each node of its ConnectMap row, in the same
		/// order: the two vertices of the node's triangle that lie closest to the neighbour's
		/// triangle (the common vertices of adjacent triangles), in the triangle's order.
		/// </summary>
		private void CreateSharedEdgeList(NavigationFileHeader _header)
		{
			this.SharedEdgeList = new List<TSeg>[_header.nodeCount];
			for (int node = 0; node < _header.nodeCount; ++node)
			{
				var edges = new List<TSeg>();
				foreach (int neighbour in this.ConnectMap[node])
				{
					var own = this.Triangles[node].Position;
					var other = this.Triangles[neighbour].Position;

					float[] distance = new float[own.Length];
					for (int i = 0; i < own.Length; ++i)
					{
						distance[i] = float.MaxValue;
						foreach (var vertex in other)
						{
							float d = own[i].Sub(vertex).SqrMagnitude;
							if (d < distance[i])
							{
								distance[i] = d;
							}
						}
					}

					// The vertex farthest from the neighbour is the one not on the shared edge.
					int apart = 0;
					for (int i = 1; i < own.Length; ++i)
					{
						if (distance[i] > distance[apart])
						{
							apart = i;
						}
					}
					int first = apart == 0 ? 1 : 0;
					int second = apart == 2 ? 1 : 2;
					edges.Add(this.CreateSegment(own[first], own[second]));
				}
				this.SharedEdgeList[node] = edges;
			}
		}
	}
}
