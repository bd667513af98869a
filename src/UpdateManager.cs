/*
 * Runs per-frame work from one place: each frame it updates background elements when they exist,
 * processes the game's input, then lets a registered level-finish animator read input.
 */
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
    private GameManager gameManager;
    private ILevelFinishAnimator _levelFinishAnimator;
    // Start is called before the first frame update
    void Start()
    {
        // Update reads gameManager every frame and depends on it being set here.
        gameManager = GameManager.GetInstance();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.backgroundElementManager != null)
        {
            gameManager.backgroundElementManager .UpdateMe();
        }
        gameManager.inputHandler.ProcessInput();

        // Until registerLevelFinishAnimator is called there is nothing to run, so this null check
        // skips it.
        if(_levelFinishAnimator!=null){
            _levelFinishAnimator.ProcessInput();
        }
    }

    public void registerLevelFinishAnimator(ILevelFinishAnimator levelFinishAnimator)
    {
        _levelFinishAnimator = levelFinishAnimator; 
    }
}
