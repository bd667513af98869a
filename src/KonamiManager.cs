/*
 * Watches mouse presses for taps on 2D colliders tagged "Konami" and builds a string of digits
 * taken from the names of the tapped objects. A press that hits such a collider appends that
 * object's name digits, and a press anywhere else clears the string. After every press the string
 * is compared with a fixed sequence. A match raises the player's unlocked level to 97 if it is
 * lower and asks the game manager to refresh its display. The same tagged objects can also be
 * shown or hidden together.
 */
using UnityEngine;

public class KonamiManager : MonoBehaviour
{

    private PlayerData _playerData;
    private GameManager _gameManager;

    public string konamiSequence;
    private string konamiCorrectSequence;
    private GameObject[] konamiObjects;

    public PlayerData PlayerData
    {
        set
        {
            _playerData = value;
        }
        get
        {
            return _playerData;
        }
    }

    public GameManager GameManager
    {
        set
        {
            _gameManager = value;
        }
        get
        {
            return _gameManager;
        }
    }

    /// <summary>
    /// Created the GameObject which will use this class as component, and set the default properties to it.
    /// </summary>
    public static KonamiManager Create(PlayerData playerData, GameManager gameManager)
    {

        // Create sets both references right after AddComponent, before Start or Update can run,
        // because CheckIsTheRightSequence reads both of them.
        GameObject obj = new GameObject();
        obj.name = "KonamiManager";
        
        KonamiManager konamiManager = obj.AddComponent<KonamiManager>();

        konamiManager.GameManager = gameManager;
        konamiManager.PlayerData = playerData;

        return konamiManager;

    }

    // Use this for initialization
    void Start()
    {
        konamiSequence = string.Empty;
        konamiCorrectSequence = "132122331";
        // FindGameObjectsWithTag returns only active objects, so tagged objects that are inactive
        // at this point are never toggled by OnOffKonamiObjects.
        konamiObjects = GameObject.FindGameObjectsWithTag("Konami");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            CheckTouch(Input.mousePosition);
        }
    }

    private void GetNumberForKonamiSequence(string nameOfKonamiObject)
    {
        
        for (int i = 0; i < nameOfKonamiObject.Length; i++)
        {
            // Every digit in the name is appended in order, so a name with two digits adds two
            // characters and a name with no digits adds nothing.
            if (char.IsDigit(nameOfKonamiObject[i]))
                konamiSequence += nameOfKonamiObject[i];
        }
        
    }

    private void CheckTouch(Vector3 touchPosition)
    {

        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(touchPosition);
 
        Collider2D targetObject = Physics2D.OverlapPoint(worldPoint);

        if (targetObject != null && targetObject.tag == "Konami")
        {
            CheckKonamiSequenceCapacity(targetObject.name);
            Debug.Log(konamiSequence);
        }
        else
        {
            // Any press that misses a Konami collider, including a press on empty space, restarts
            // the sequence from nothing.
            konamiSequence = string.Empty;
        }

        CheckIsTheRightSequence();
    }

    private void CheckKonamiSequenceCapacity(string nameOfKonamiObject)
    {
        // Drops the oldest digit once nine are held, so the sequence keeps the last nine taps.
        if (konamiSequence.Length > 8)
        {
            konamiSequence = konamiSequence.Remove(0, 1);
        }
        GetNumberForKonamiSequence(nameOfKonamiObject);
    }

    private void CheckIsTheRightSequence()
    {
        if(konamiSequence == konamiCorrectSequence && _playerData.UnlockedLevel < 97)
        {

            _playerData.UnlockedLevel = 97;
            _gameManager.UpdateFillAndText();

        }
    }

    public void OnOffKonamiObjects()
    {
        foreach(var element in konamiObjects)
        {
            if(element.activeSelf)
            {
                element.SetActive(false);
            }
            else
            {
                element.SetActive(true);
            }
        }
    }
}
