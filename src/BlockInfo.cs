/*
 * Plain data holder for a block's extend value, color, position and tag.
 */
using UnityEngine;

public class BlockInfo
{
	public int extend;
	public Color32 cor;
	public Vector3 pos;
	public string tag;
}
