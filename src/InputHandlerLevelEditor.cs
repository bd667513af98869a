/*
 * Turns mouse clicks on the board into editor actions. A click on a live piece selects it and
 * draws its previews, and a second click on it deselects it. A later click elsewhere is turned
 * into one of four directions for that piece's extension. Selection state lives in the manager,
 * and clicks outside the board area are ignored.
 */
using UnityEngine;

public class InputHandlerLevelEditor : MonoBehaviour
{

    private LevelEditorManager lvlEditorManager;
    [HideInInspector]
    public bool inputEnabled = true;


    private void Start()
    {
        lvlEditorManager = LevelEditorManager.GetInstance();
    }

    void Update()
    {
        ProcessInput();
    }

    public void ProcessInput()
    {
        // Reads the flag on the manager's handler, which is the one pieces switch off while
        // extending or previewing.
        if (lvlEditorManager.inputHandler.inputEnabled && TouchInsideOfBoard())
        {
            ProcessDirections();
        }
    }

    public void SetInputEnabled(bool enabled)
    {
        inputEnabled = enabled;
    }

    private void ProcessDirections()
    {
        Transform selectedTransform;
        if (lvlEditorManager.GetSelectedTransform() != null)
        {
            selectedTransform = lvlEditorManager.GetSelectedTransform();
        }
        else
        {
            selectedTransform = null;
        }
        bool isSelectingDirection = lvlEditorManager.IsSelectingDirection();
        if (Input.GetMouseButtonDown(0) && inputEnabled)
        {
            // Preview

            Transform checkTransform = CheckTouch(Input.mousePosition);


            if (checkTransform != null)
            {
                lvlEditorManager.RemovePreviews();
                // Clicking the selected piece again clears the selection; clicking another live
                // piece moves the selection to it and draws its previews.
                if (selectedTransform == checkTransform)
                {
                    lvlEditorManager.SetSelected(null);
                    lvlEditorManager.SetSelectingDirection(false);
                }
                else
                {
                    lvlEditorManager.SetSelected(checkTransform);
                    lvlEditorManager.SetSelectingDirection(true);
                    checkTransform.GetComponent<BoxLevelEditor>().Preview();
                }
            }
        }

        //get what did it choose to extend and if the user didnt choose already
        selectedTransform = lvlEditorManager.GetSelectedTransform();
        isSelectingDirection = lvlEditorManager.IsSelectingDirection();

        // Selection is read again because the block above may have changed it on this same click;
        // a freshly selected piece then hits itself in CheckTouch below and is not extended.
        if (isSelectingDirection && !selectedTransform.GetComponent<BoxLevelEditor>().DidExtension)
        {
            if (Input.GetMouseButtonDown(0) && inputEnabled)
            {
                Vector3 posInput = CheckTouchPosition(Input.mousePosition);

                // World bounds -1 to 14 are fixed here, unlike the board size used by
                // TouchInsideOfBoard.
                if (posInput.x <= 14 && posInput.x >= -1 && posInput.y <= 14 && posInput.y >= -1)
                {

                    Transform checkTransform = CheckTouch(Input.mousePosition);

                    // A click that hits no live piece, such as an empty cell, a goal or a spent
                    // block, counts as a direction.
                    if (checkTransform != selectedTransform)
                    {
                        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - selectedTransform.position;
                        dir.Set(dir.x, dir.y, 0);
                        dir = Vector3.Normalize(dir);
                        // The larger component of the normalized vector picks the axis: an offset
                        // of (2, -1) normalizes to about (0.89, -0.45), so x wins and the piece
                        // extends right. An exact diagonal such as (1, 1) matches no branch, so
                        // nothing extends, but direction selection still ends.
                        if (dir.x < 0 && Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                        { //left
                            selectedTransform.GetComponent<BoxLevelEditor>().ExtendBox(Vector3.left);
                        }
                        else if (dir.x > 0 && Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                        {//right

                            selectedTransform.GetComponent<BoxLevelEditor>().ExtendBox(Vector3.right);
                        }
                        else if (dir.y > 0 && Mathf.Abs(dir.x) < Mathf.Abs(dir.y)) //up

                        {
                            selectedTransform.GetComponent<BoxLevelEditor>().ExtendBox(Vector3.up);
                        }
                        else if (dir.y < 0 && Mathf.Abs(dir.x) < Mathf.Abs(dir.y))

                        { //down

                            selectedTransform.GetComponent<BoxLevelEditor>().ExtendBox(Vector3.down);
                        }
                        lvlEditorManager.SetSelectingDirection(false);
                    }

                }
            }
        }
    }

    public Vector3 CheckTouchPosition(Vector3 touchPosition)
    {
        return Camera.main.ScreenToWorldPoint(touchPosition);
    }

    public bool TouchInsideOfBoard()
    {
        Vector3 touchPosition = CheckTouchPosition(Input.mousePosition);
        // Bounds are strict: with widthBoard 7, x must lie above -1 and below 7.
        if (touchPosition.x < lvlEditorManager.widthBoard && touchPosition.x > -1 && touchPosition.y < lvlEditorManager.heightBoard && touchPosition.y > -1)
        {
            return true;
        }
        return false;
    }

    public Transform CheckTouch(Vector3 touchPosition)
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(touchPosition);
        Collider2D hit = Physics2D.OverlapPoint(worldPoint);

        // Spent blocks and goals are never returned, so they cannot be selected.
        if (hit == null || hit.tag == "Finish" || hit.tag == "Blocks")
        {
            return null;
        }

        return hit.transform;
    }

}
