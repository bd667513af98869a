using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsible for managing the background behaviour.
/// </summary>
public class BackgroundLevelEditor
{

    public List<BackgroundElement> backgroundElements;
    public List<GameObject> backgroundElementGameObjects;

    GameObject backgroundPiece;
    GameObject backgroundGameObjectsHolder;

    LevelEditorManager lvlEditorManager;

    /// <summary>
    /// Holds 0.3 but is not read anywhere in this class.
    /// </summary>
    private float BACKGROUND_APPEAR_TIME_SECS = 0.3f;

    public BackgroundLevelEditor(LevelEditorManager lvlEditorManager)
    {

        this.lvlEditorManager = lvlEditorManager;

        backgroundElements = new List<BackgroundElement>();

        backgroundElementGameObjects = new List<GameObject>();

        // Load the resources.
        backgroundPiece = Resources.Load<GameObject>("Prefabs/Level/ChessPiece");
        backgroundGameObjectsHolder = GameObject.Find("BackgroundGameObjectsHolder");

    }

    private void AddToElementList(BackgroundElement backgroundElement)
    {

        backgroundElements.Add(backgroundElement);

        // Set it is need to init the components.
        backgroundElement.Init();

    }

    private void AddToElementObjectsList(GameObject backgroundGameObject)
    {

        backgroundElementGameObjects.Add(backgroundGameObject);
        
    }

    private void ClearElementsLists()
    {

        backgroundElements.Clear();
        backgroundElementGameObjects.Clear();

    }
    
    /// <summary>
    /// Removes a background element controller from the list.
    /// </summary>
    public void RemoveBackgroundElement(BackgroundElement backgroundElement)
    {

        backgroundElements.Remove(backgroundElement);
        
    }

    /// <summary>
    /// Only destroys the object; the list entry is left for ClearElementsLists to remove.
    /// </summary>
    public void RemoveFromBackgroundGameObjectsList(GameObject gameObject)
    {
        GameObject.Destroy(gameObject);
    }

    public void CleanBackgroundPieces()
    {
        
        // Destroy is deferred, so iterating the list while destroying does not change it.
        foreach (GameObject bgElement in backgroundElementGameObjects)
        {

            RemoveFromBackgroundGameObjectsList(bgElement);

        }      

        ClearElementsLists();

    }

    /// <summary>
    /// Creates the background to be used in this level.
    /// </summary>
    public void CreateBackground(int rows)
    {
        // Builds a rows × rows grid with tile (j, i) at world position x = j, y = i, so an index
        // of 0 to rows-1 maps to the same board cell.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < rows; j++)
            {

                // Instatiate the object.
                GameObject newBackgroundElement = GameObject.Instantiate<GameObject>(backgroundPiece, new Vector2(j, i), Quaternion.identity);
                // 0.8 scale leaves a 0.2 world-unit gap between neighbouring tiles.
                newBackgroundElement.transform.localScale = new Vector2(0.8f, 0.8f);
                // Set the parent to be the background to be easier to find.
                newBackgroundElement.transform.parent = backgroundGameObjectsHolder.transform;

                // Add this element to the list of background elements.
                AddToElementList(newBackgroundElement.GetComponent<BackgroundElement>());

                // Add this element to the list of background gameobjects.
                AddToElementObjectsList(newBackgroundElement);

            }
        }
    }

}
