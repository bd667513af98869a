/*
 * Adjusts the UI layout at startup for one screen shape. When the main camera's width-to-height
 * ratio is 0.75, the button prefabs shrink to 0.95 and several panels move and resize; on any
 * other ratio, the prefabs are set to full scale.
 */
using UnityEngine;

public class aspectRatioObjects : MonoBehaviour
{
    public GameObject btn_level_prefab, btn_pack_prefab;
    public RectTransform undo, restart, home, hint, levelBoard, content, backBtn, levelsContent, fundo_cima;

	private void Awake()
	{        
		// This is an exact equality test, so only a ratio that computes to exactly 0.75, such as
		// 768 by 1024, takes this path.
		if (Camera.main.aspect == 0.75f)
			ChangeAllObjects();
       else{
            btn_level_prefab.transform.localScale = new Vector2(1f, 1f);
            btn_pack_prefab.transform.localScale = new Vector2(1f, 1f);
        }
	}
	
	private void ChangeAllObjects(){
        // These lines scale the prefabs rather than their instances, so every button instantiated
        // from them afterwards also starts at 0.95.
        btn_level_prefab.transform.localScale = new Vector2(0.95f, 0.95f);
        btn_pack_prefab.transform.localScale = new Vector2(0.95f, 0.95f);
		// Only the y of the bottom buttons changes, to 70, and each keeps its laid-out x.
		undo.anchoredPosition = new Vector2(undo.anchoredPosition.x, 70);
		undo.sizeDelta = new Vector2 (107.5f, 107.5f);
		restart.anchoredPosition = new Vector2(restart.anchoredPosition.x, 70);
		restart.sizeDelta = new Vector2 (107.5f, 107.5f);
		home.anchoredPosition = new Vector2(home.anchoredPosition.x, 70);
		hint.anchoredPosition = new Vector2(hint.anchoredPosition.x, 70);
        levelBoard.anchoredPosition = new Vector2(0, -80);
        content.anchoredPosition = new Vector2(0f, -70f);
        backBtn.localScale = new Vector2(0.9f, 0.9f);
        backBtn.anchoredPosition = new Vector2(0, -450);
        levelsContent.anchoredPosition = new Vector2(0, -670);
		// offsetMin is the lower-left corner offset, so this raises the bottom edge to 325 and
		// keeps the left edge.
		fundo_cima.offsetMin = new Vector2(fundo_cima.offsetMin.x, 325f);
	}
    
}
