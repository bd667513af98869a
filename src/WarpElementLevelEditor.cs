using UnityEngine;
public class WarpElementLevelEditor : BoxLevelEditor
{
    void Start()
    {
        Initialize();
    }

    public override void ExtendBox(Vector3 dir)
    {
        lvlEditorManager.inputHandler.SetInputEnabled(false);

        Vector3 vector3 = transform.position; 

        Vector3 index = vector3;
        text.gameObject.SetActive(false);
        lvlEditorManager.CleanList(lvlEditorManager.previewGameObjects);
        // length grows for every occupied non-goal cell, so the box places up to extendBox blocks
        // and skips over anything in the way, for one lap of the line at most.
        for (int length = extendBox, i = 0; i < length && i < lvlEditorManager.board.GetLength(0); i++)
        {
            index = vector3 + (dir * (float)i);
            // Wraps coordinates that leave the board to the other side. On a width of 5, x = 6
            // becomes 1 and x = -1 becomes 4. It wraps only once, which the one lap never passes,
            // and y also uses the width, so the board is assumed square.
            int i_ = index.x >= lvlEditorManager.board.GetLength(0) ?
                (int)index.x - lvlEditorManager.board.GetLength(0): index.x < 0 ?
                (int)index.x + lvlEditorManager.board.GetLength(0) : (int)index.x;
            int _i = index.y >= lvlEditorManager.board.GetLength(0) ?
                (int)index.y - lvlEditorManager.board.GetLength(0) : index.y < 0 ?
                (int)index.y + lvlEditorManager.board.GetLength(0) : (int)index.y;
            // Stops the goal highlight from the preview once the chosen direction is committed.
            if (dir == dirAux)
            {
                GameObject.FindGameObjectWithTag("Finish").GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = false;
            }
            if (lvlEditorManager.board[i_, _i] == null)
            {
                GameObject gameObject = Instantiate(prefabBox.gameObject, new Vector2((float)i_, (float)_i), Quaternion.identity);
                lvlEditorManager.undo.blocksTemp.Add(gameObject);
                gameObject.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                lvlEditorManager.board[i_, _i] = gameObject;
                lvlEditorManager.board[i_, _i].name = "0";
            }
            else
            {
                // Reaching a goal hides it, places the last block there and ends the extension
                // early.
                if (lvlEditorManager.board[i_, _i].tag == "Finish")
                {
                    lvlEditorManager.board[i_, _i].SetActive(false);
                    GameObject gameObject = Instantiate(prefabBox.gameObject, new Vector2((float)i_, (float)_i), Quaternion.identity);
                    lvlEditorManager.undo.blocksTemp.Add(gameObject);
                    gameObject.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    lvlEditorManager.board[i_, _i] = gameObject;
                    lvlEditorManager.board[i_, _i].name = prefabBox.name;
                    finishedLevel = true;
                    break;
                }
                else
                    length++;
            }
        }
        lvlEditorManager.inputHandler.SetInputEnabled(true);
        if (lvlEditorManager.SaveSolutionSteps)
        {
            WarpElement warpElement = new WarpElement(transform.position, extendBox);
            SolutionStep solutionStep = new SolutionStep(dir, new RangeElement(warpElement.position, warpElement.range));
            lvlEditorManager.solutionRecorder.AddStep(solutionStep);
        }
        // The undo entry is saved after the extension so blocksTemp holds this move's blocks.
        ReplaceThisToExtensionBlock(false);
        lvlEditorManager.undo.SaveUndo(this);
        // finishedLevel is never reset here, so a box that reached a goal keeps it set.
        if (finishedLevel)
        {
            if (lvlEditorManager.SaveSolutionSteps)
            {
                lvlEditorManager.solutionRecorder.SaveInJson();
            }
            lvlEditorManager.FinishLevel();
            finishedLevel = true;
        }
    }
    public override void Preview()
    {
        PreviewFunc(Vector3.up);
        PreviewFunc(Vector3.down);
        PreviewFunc(Vector3.right);
        PreviewFunc(Vector3.left);
    }

    /// <summary>
    /// Mirrors ExtendBox's wrapping and skipping but only places preview circles. A goal gets a
    /// hidden circle and its finish animation is started.
    /// </summary>
    public override void PreviewFunc(Vector3 dir)
    {         
        Vector3 vector3 = transform.position;

        for (int length = extendBox, i = 0; i < length && i < lvlEditorManager.board.GetLength(0); i++)
        {
            lvlEditorManager.inputHandler.SetInputEnabled(false);
            Vector3 index = vector3 + (dir * (float)i);
            int i_ = index.x >= lvlEditorManager.board.GetLength(0) ?
               (int)index.x - lvlEditorManager.board.GetLength(0) : index.x < 0 ?
               (int)index.x + lvlEditorManager.board.GetLength(0) : (int)index.x;
            int _i = index.y >= lvlEditorManager.board.GetLength(0) ?
                (int)index.y - lvlEditorManager.board.GetLength(0) : index.y < 0 ?
                (int)index.y + lvlEditorManager.board.GetLength(0) : (int)index.y;
            if (lvlEditorManager.board[i_, _i] == null)
            { 
                GameObject preview = Instantiate(previewCircle, new Vector2((float)i_, (float)_i), Quaternion.identity);
                preview.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                preview.name = "PreviewCircle";
                lvlEditorManager.previewGameObjects.Add(preview);
            }
            else
            {
                if (lvlEditorManager.board[i_, _i].tag=="Finish")
                {
                    GameObject go = lvlEditorManager.board[i_, _i];
                    GameObject previewGO = Instantiate(previewCircle, new Vector2((float)i_, (float)_i), Quaternion.identity);
                    previewGO.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    previewGO.name = "PreviewCircle";
                    previewGO.GetComponent<SpriteRenderer>().enabled = false;
                    lvlEditorManager.previewGameObjects.Add(previewGO);
                    GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = true;
                    go.GetComponent<Animator>().Play("Finish", 0, 0f);
                    go.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                }
                else
                    length++;
            }
        }
        lvlEditorManager.inputHandler.SetInputEnabled(true);
    }
}
