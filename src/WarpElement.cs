using UnityEngine;

// Class to represent a warp position and its range
[System.Serializable]
public class WarpElement
{
	public Vector2 position;
	public int range;

	public WarpElement(Vector2 position, int range)
	{
		this.position = position;
		this.range = range;
	}
}
