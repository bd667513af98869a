/*
 * Base behaviour for a numbered block: Init stores its range and shows it on the text mesh, and
 * the virtual Extend and Preview hooks do nothing here. The tag field hides Component.tag and
 * keeps the object's own tag. ReplaceThisToExtensionBlock(false) retags the object "Blocks" and
 * turns off its collider and script. Passing true restores the saved tag, and OnEnable takes that
 * path each time the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour
{
	public int extendBox;
	public Transform prefabBox;
	public TextMesh text;
	public bool DidExtension = false;
	public bool finishedLevel = false;
	public GameObject previewCircle;
	[HideInInspector] public GameManager gameManager;
	private Color32 color;
	public string tag;
	[HideInInspector] public Vector3 dirAux;

	void Awake()
	{
		tag = gameObject.tag;
	}

	public void Initialize()
	{
		color = GetComponent<SpriteRenderer>().color;
		gameManager = GameManager.GetInstance();
		tag = gameObject.tag;
	}

	public void Init(int range)
	{
		extendBox = range;
		text.text = range.ToString();
	}

	public virtual void Extend(Vector3 dir)
	{
	}

	public virtual IEnumerator ExtendBox(Vector3 dir)
	{
		yield return null;
	}

	public void OnEnable()
	{
		ReplaceThisToExtensionBlock(true);

	}

	public void ReplaceThisToExtensionBlock(bool enable)
	{
		DidExtension = !enable;
		GetComponent<BoxCollider2D>().enabled = enable;
		this.enabled = enable;
		if(enable == true)
		{
			gameObject.tag = tag;
		}
		else
		{
			gameObject.tag = "Blocks";
		}
	}

	public void DisableText(bool enable)
	{
		text.gameObject.SetActive(enable);
	}

	public virtual void Preview()
	{
	}

	public virtual IEnumerator PreviewFunc(Vector3 dir)
	{
		yield return null;
	}
}
