/*
 * Colors the scene from per-level palettes indexed by the player's current level. UpdateColors
 * runs LerpColors on the given MonoBehaviour, blending from the last applied colors to the current
 * level's. Each frame it reapplies the blend through SetColorForAllObjects, which recolors the
 * camera, UI and touchable sprites by tag. That method also records the colors applied, which
 * become the start of the next blend.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ColorManager
{
    PlayerData _playerData;
	LevelPackLoader _lvlPackLoader;
	MonoBehaviour mono;
	Coroutine _lerpColorsRoutine;

    public Color currentPrimaryColor = new Color();
    public Color currentSecundaryColor = new Color();

    public ColorManager(PlayerData playerData, MonoBehaviour mono, LevelPackLoader lvlPackLoader)
    {
        this.mono = mono;
        LvlPackLoader = lvlPackLoader;
        this.PlayerData = playerData;
    }

    public PlayerData PlayerData { get => _playerData; set => _playerData = value; }
    public LevelPackLoader LvlPackLoader { get => _lvlPackLoader; set => _lvlPackLoader = value; }

    public Color PrimaryColor()
	{
		// The lists hold one color per level, so CurrentLevel must be a valid index into them.
		return _lvlPackLoader.colorPrimaryPack[_playerData.CurrentLevel];
	}

	public Color SecundaryColor()
	{
		return _lvlPackLoader.colorSecundaryPack[_playerData.CurrentLevel];
	}

	public void UpdateColors()
	{
        // Stopping the running blend keeps two coroutines from overwriting each other. The new
        // blend starts from the last intermediate color applied.
        if (_lerpColorsRoutine != null)
        {
            mono.StopCoroutine(_lerpColorsRoutine);
        }
		_lerpColorsRoutine = mono.StartCoroutine(LerpColors());
	}

	public void SetColorForAllObjects(Color primaryColor, Color secundaryColor)
	{
		////Colors the background with a superficial darker color
		Camera.main.backgroundColor = secundaryColor;


		//Imagens UI
		Image[] imgs = Object.FindObjectsOfType<Image>();

		// Checks run in order and the first match wins, so a Panel_Buy image tagged "Image" gets
		// the secondary color. Images tagged "NotChange" keep their color.
		foreach (var item in imgs)
		{
			if (item.gameObject.tag == "Image")
			{
				item.color = secundaryColor;
			}
			else if (item.gameObject.tag == "ProgressBar")
			{
				item.color = primaryColor;
			}
			else if (item.gameObject.tag == "ProgressBarFill")
			{
				item.color = secundaryColor;
			}
            else if(item.gameObject.tag == "Logo")
            {
                item.color = secundaryColor;
            }
			else if (item.gameObject.name == "Panel_Buy")
			{
				item.color = primaryColor;
			}
             else if (item.gameObject.tag == "Buttons")
            {
                // Buttons change only when they are an unlocked pack or level button, or neither
                // kind; locked ones keep their color.
                if (
                    (item.gameObject.GetComponent<PackButton>() 
                    && !item.gameObject.GetComponent<PackButton>().locked) 
                    || (item.gameObject.GetComponent<LevelButton>() 
                    && !item.gameObject.GetComponent<LevelButton>().locked) 
                    || (!item.gameObject.GetComponent<PackButton>() 
                    && !item.gameObject.GetComponent<LevelButton>()))
                {
                    item.color = primaryColor;
                }
            }
			else if (item.gameObject.tag != "NotChange")
			{
				item.color = primaryColor;
			}
		}
		//Texto Superior
		Text[] lvlTexts = Object.FindObjectsOfType<Text>();

		foreach (var item in lvlTexts)
		{
			item.color = secundaryColor;
		}
		//Texto Superior
		GameObject[] objs = GameObject.FindGameObjectsWithTag("TextOut");
		// This pass runs after every Text got the secondary color, so TextOut texts end up
		// primary.
		Text[] textsOut = new Text[objs.Length];
		for (int i = 0; i < objs.Length; i++)
		{
			textsOut[i] = objs[i].GetComponent<Text>();
		}

		foreach (var item in textsOut)
		{
			item.color = primaryColor;
		}

		SpriteRenderer[] spriteRenderers = Object.FindObjectsOfType<SpriteRenderer>();

		foreach (var item in spriteRenderers)
		{
			if (item.gameObject.tag == "touchable")
			{
				item.color = primaryColor;
				item.gameObject.GetComponentInChildren<TextMesh>().color = secundaryColor;
			}
		}

        // Stored so the next LerpColors starts here and ColorPicker can compare against it.
        currentPrimaryColor = primaryColor;
        currentSecundaryColor = secundaryColor;
	}

	public void SetColorForObjectsOFLevel(SpriteRenderer spriteRenderer)
	{
		// Applies the level's target colors at once, with no blend, to one touchable or warp
		// sprite and its child TextMesh.
		if (spriteRenderer.gameObject.tag == "touchable" || spriteRenderer.gameObject.tag == "warp")
		{
			spriteRenderer.color = PrimaryColor();
			spriteRenderer.gameObject.GetComponentInChildren<TextMesh>().color = SecundaryColor();
		}
	}

	public IEnumerator LerpColors()
	{
        Color currentColorPrimaryTemp = currentPrimaryColor;
        Color currentColorSecundaryTemp = currentSecundaryColor;
        
        Color nextColorPrimary = PrimaryColor();
        Color nextColorSecundary = SecundaryColor();

        float time = 0;
        // time climbs by 0.03 per frame up to 2, about 67 frames. Color.Lerp clamps t at 1, so
        // from about frame 34 the target colors are just reapplied.
        while (time <= 2)
        {
            Color colorPrimary = Color.Lerp(currentColorPrimaryTemp, nextColorPrimary, time);
            Color colorSecundary = Color.Lerp(currentColorSecundaryTemp, nextColorSecundary, time);


            SetColorForAllObjects(colorPrimary, colorSecundary);

            time += 0.03f;
            yield return new WaitForEndOfFrame();
        }

        // Lands exactly on the targets, whatever value the stepped time ended at.
        SetColorForAllObjects(nextColorPrimary, nextColorSecundary);
	}


}
