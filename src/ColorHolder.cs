/*
 * On Start, writes the inspector's colorPack to colors.json in the project's Resources folder,
 * wrapped in ColorHolderToJson because JsonUtility cannot serialize a bare array.
 */
using UnityEngine;

public class ColorHolder : MonoBehaviour
{
	public Color[] colorPack;

	// Use this for initialization
	private void Start()
	{
		ColorHolderToJson colorHolder = new ColorHolderToJson();
		colorHolder.colors = colorPack;
		System.IO.File.WriteAllText(Application.dataPath + "/Resources/colors.json", JsonUtility.ToJson(colorHolder));
	}
}

public class ColorHolderToJson
{
	public Color[] colors;
}
