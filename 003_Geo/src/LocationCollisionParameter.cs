/*
 * Stores a collider type and its width, height and depth, which are set once in the constructor.
 */
using UnityEngine;

public class LocationCollisionParameter {

	public LocationColliderType colliderType{ get; private set; } 
	public float Width{ get; private set; }
	public float Height{ get; private set; }
	public float Depth{ get; private set; }

	public LocationCollisionParameter( LocationColliderType _type, float _width, float _height, float _depth )
	{
		this.colliderType = _type;
		this.Width = _width;
		this.Height = _height;
		this.Depth = _depth;
	}

}
