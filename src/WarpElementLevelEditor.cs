/*
 * Level-editor warp piece that extends in one direction and wraps across the board edges.
 * ExtendBox fills empty cells, skips occupied ones, and stops when it reaches a goal, which it
 * hides and marks as finished. New blocks go to the undo loader, and while recording, the move is
 * stored as a solution step. PreviewFunc walks the same cells in each of the four directions,
 * placing preview circles and animating any goal it reaches without stopping there.
 */
using UnityEngine;
public class WarpElementLevelEditor : BoxLevelEditor
{
    /// <summary>
    /// Initialize is inherited from the base class and runs when Unity starts the component.
    /// </summary>
    void Start()
    {
        Initialize();
    }

    public override void ExtendBox(Vector3 dir)
    {
        // Input stays off for the whole extension and is turned back on after the loop.
        lvlEditorManager.inputHandler.SetInputEnabled(false);

        Vector3 pos = transform.position; 

        Vector3 posBoard = pos;
        // The hidden range text is shown again by UndoLoaderLevelEditor.DoUndo.
        text.gameObject.SetActive(false);
        lvlEditorManager.CleanList(lvlEditorManager.previewGameObjects);
        // length grows for every occupied non-goal cell, so the box places up to extendBox blocks
        // and skips over anything in the way, for one lap of the line at most.
        for (int length = extendBox, i = 0; i < length && i < lvlEditorManager.board.GetLength(0); i++)
        {
            // Example: a box at (5, 3) with extendBox 2 moves right on a 7-wide board. At i = 0 it
            // sits on its own occupied cell, so length becomes 3. At i = 1 it fills x = 6, and at
            // i = 2 it wraps x = 7 to 0 and fills it. The loop then ends with two blocks placed.
            posBoard = pos + (dir * i);
            // Wraps coordinates that leave the board to the other side. On a width of 5, x = 6
            // becomes 1 and x = -1 becomes 4. It wraps only once, which the one lap never passes,
            // and y also uses the width, so the board is assumed square.
            int x = posBoard.x >= lvlEditorManager.board.GetLength(0) ?
                (int)posBoard.x - lvlEditorManager.board.GetLength(0): posBoard.x < 0 ?
                (int)posBoard.x + lvlEditorManager.board.GetLength(0) : (int)posBoard.x;
            int y = posBoard.y >= lvlEditorManager.board.GetLength(0) ?
                (int)posBoard.y - lvlEditorManager.board.GetLength(0) : posBoard.y < 0 ?
                (int)posBoard.y + lvlEditorManager.board.GetLength(0) : (int)posBoard.y;
            // When dir equals dirAux, the first object tagged Finish that Unity finds is
            // recoloured and its animator stopped, undoing the highlight PreviewFunc gives it;
            // this is checked on every step.
            if (dir == dirAux)
            {
                GameObject.FindGameObjectWithTag("Finish").GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = false;
            }
            // New blocks are named "0" and listed in blocksTemp, so a single undo can destroy them
            // all.
            if (lvlEditorManager.board[x, y] == null)
            {
                GameObject block = Instantiate(prefabBox.gameObject, new Vector2(x, y), Quaternion.identity);
                lvlEditorManager.undo.blocksTemp.Add(block);
                block.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                lvlEditorManager.board[x, y] = block;
                lvlEditorManager.board[x, y].name = "0";
            }
            else
            {
                // The goal is only deactivated, not destroyed. A block takes its board cell, named
                // after the prefab, and the loop ends.
                if (lvlEditorManager.board[x, y].tag == "Finish")
                {
                    lvlEditorManager.board[x, y].SetActive(false);
                    GameObject block = Instantiate(prefabBox.gameObject, new Vector2(x, y), Quaternion.identity);
                    lvlEditorManager.undo.blocksTemp.Add(block);
                    block.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    lvlEditorManager.board[x, y] = block;
                    lvlEditorManager.board[x, y].name = prefabBox.name;
                    finishedLevel = true;
                    break;
                }
                else
                    length++;
            }
        }
        lvlEditorManager.inputHandler.SetInputEnabled(true);
        // The step stores the box position and range; SolutionLoaderLevelEditor later finds the
        // piece at that position to replay it.
        if (lvlEditorManager.SaveSolutionSteps)
        {
            WarpElement warpElement = new WarpElement(transform.position, extendBox);
            SolutionStep solutionStep = new SolutionStep(dir, new RangeElement(warpElement.position, warpElement.range));
            lvlEditorManager.solutionRecorder.AddStep(solutionStep);
        }
        ReplaceThisToExtensionBlock(false);
        // Saved after the loop, so the record holds every block this extension placed.
        lvlEditorManager.undo.SaveUndo(this);
        if (finishedLevel)
        {
            // While recording, the solution is written to JSON before FinishLevel runs.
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
        // Directions are previewed in a fixed order: up, down, right, left. ExtendBox clears the
        // whole preview list before it extends.
        PreviewFunc(Vector3.up);
        PreviewFunc(Vector3.down);
        PreviewFunc(Vector3.right);
        PreviewFunc(Vector3.left);
    }

    public override void PreviewFunc(Vector3 dir)
    {         
        Vector3 pos = transform.position;

        for (int length = extendBox, i = 0; i < length && i < lvlEditorManager.board.GetLength(0); i++)
        {
            // Input is disabled on each step and re-enabled once after the loop.
            lvlEditorManager.inputHandler.SetInputEnabled(false);
            Vector3 posBoard = pos + (dir * i);
            int x = posBoard.x >= lvlEditorManager.board.GetLength(0) ?
               (int)posBoard.x - lvlEditorManager.board.GetLength(0) : posBoard.x < 0 ?
               (int)posBoard.x + lvlEditorManager.board.GetLength(0) : (int)posBoard.x;
            int y = posBoard.y >= lvlEditorManager.board.GetLength(0) ?
                (int)posBoard.y - lvlEditorManager.board.GetLength(0) : posBoard.y < 0 ?
                (int)posBoard.y + lvlEditorManager.board.GetLength(0) : (int)posBoard.y;
            // Circles go into previewGameObjects, the list that ExtendBox clears with CleanList.
            if (lvlEditorManager.board[x, y] == null)
            { 
                GameObject preview = Instantiate(previewCircle, new Vector2(x, y), Quaternion.identity);
                preview.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                preview.name = "PreviewCircle";
                lvlEditorManager.previewGameObjects.Add(preview);
            }
            else
            {
                // On a goal, an invisible circle is still listed and the first object tagged
                // Finish has its animator enabled. This goal then plays its "Finish" animation in
                // the primary colour, and, unlike ExtendBox, the walk continues past it.
                if (lvlEditorManager.board[x, y].tag=="Finish")
                {
                    GameObject go = lvlEditorManager.board[x, y];
                    GameObject previewGO = Instantiate(previewCircle, new Vector2(x, y), Quaternion.identity);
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
