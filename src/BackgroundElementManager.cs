/*
 * Builds and drives the grid of background pieces. CreateBackground instantiates a square grid of
 * the prefab under a holder object, tints each piece with the current level's primary color at
 * zero alpha, and registers its BackgroundElement. UpdateMe must then be called every frame to
 * move each element's color toward its target. CleanBackgroundPieces destroys every created object
 * and empties both lists before a new grid is built.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// General notes: This class is used to prepare the background effect

public class BackgroundElementManager
{
    // Cache of the background elements
    public List<BackgroundElement> backgroundElements;
    public List<GameObject> backgroundElementGameObjects;
    GameObject backgroundPiece;
    GameObject backgroundGameObjectsHolder;
    GameManager gameManager;

    float BACKGROUND_APPEAR_TIME_SECS = 0.3f;


    public BackgroundElementManager(GameManager gameManager)
    {
        this.gameManager = gameManager;
        backgroundElements = new List<BackgroundElement>();
        backgroundElementGameObjects = new List<GameObject>();
        // Both lookups run once, here: the prefab must exist at this Resources path and the holder
        // must already be in the scene.
        backgroundPiece = Resources.Load<GameObject>("Prefabs/Level/ChessPiece");
        backgroundGameObjectsHolder = GameObject.Find("BackgroundGameObjectsHolder");
    }

    void AddToElementList(BackgroundElement backgroundElement)
    {
        backgroundElements.Add(backgroundElement);
        backgroundElement.Init();
    }

    void AddToElementObjectsList(GameObject backgroundGameObject)
    {
        backgroundElementGameObjects.Add(backgroundGameObject);
    }

    void ClearElementsLists()
    {
        backgroundElements.Clear();
        backgroundElementGameObjects.Clear();
    }

    public void UpdateMe()
    {
        if (backgroundElements.Count > 0)
        {
            foreach (var bgEl in backgroundElements)
            {
                bgEl.lerpColor();
            }
        }
    }

    /// <summary>
    /// This only stops updates for the element; its object stays in the scene and in the object
    /// list until CleanBackgroundPieces.
    /// </summary>
    public void RemoveBackgroundElement(BackgroundElement backgroundElement)
    {
        backgroundElements.Remove(backgroundElement);
    }

    public void RemoveFromBackgroundGameObjectsList(GameObject gameObject)
    {
        MonoBehaviour.Destroy(gameObject);
    }

    public void CleanBackgroundPieces()
    {
        foreach (GameObject gameObject in backgroundElementGameObjects)
        {
            RemoveFromBackgroundGameObjectsList(gameObject);
        }

        ClearElementsLists();
    }

    public IEnumerator CreateBackground(int rows)
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                // Pieces sit at integer coordinates (j, i), so rows = 3 gives nine pieces from
                // (0,0) to (2,2).
                GameObject backgroundGameObject = MonoBehaviour.Instantiate(backgroundPiece, new Vector2(j, i), Quaternion.identity);
                SpriteRenderer spriteRenderer = backgroundGameObject.GetComponent<SpriteRenderer>();
                Color color = gameManager.colorManager.PrimaryColor();
                spriteRenderer.color = new Color(color.r, color.g, color.b, 0);
                backgroundGameObject.transform.parent = backgroundGameObjectsHolder.transform;
                // Registering calls Init, which lifts alpha from 0 to the initial value and starts
                // the random target timer.
                AddToElementList(backgroundGameObject.GetComponent<BackgroundElement>());
                AddToElementObjectsList(backgroundGameObject);
            }
        }

        yield return new WaitForEndOfFrame();
    }
}
