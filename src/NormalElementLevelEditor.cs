/*
 * Extension and preview for a normal piece. From its own cell it walks in one direction, placing
 * filler blocks into empty board cells until its range is used up. It skips over occupied cells
 * and stops at the board edge or at a goal, which finishes the level. Afterward it records a
 * solution step if recording is on, becomes a spent block, saves undo state and, on reaching a
 * goal, advances the level. Preview walks the same path in all four directions, using circles
 * instead of blocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalElementLevelEditor : BoxLevelEditor
{

    private void Start()
    {
        Initialize();
    }
    public override void ExtendBox(Vector3 dir)
    {
        lvlEditorManager.inputHandler.SetInputEnabled(false);
        Vector3 pos = transform.position;
        Vector3 newPos = pos;

        text.gameObject.SetActive(false);

        //delete all the previews that the player created
        lvlEditorManager.CleanList(lvlEditorManager.previewGameObjects);

        //this creates the box and also change the level
        for (int i = extendBox, j = 0; j < i; j++)
        {
            // Trace with range 3 going right: j=0 is the piece's own occupied cell, so i grows to
            // 4 and j=1 to 3 get blocks. Another occupied cell at j=2 raises i to 5, so blocks
            // land at j=1, 3 and 4. Each occupied cell lengthens the walk by one, so the range
            // counts only the empty cells filled.
            newPos = pos + (dir * j);
            // Each axis is checked against its own dimension of the board.
            if (newPos.y < lvlEditorManager.board.GetLength(1) && newPos.y >= 0 && newPos.x < lvlEditorManager.board.GetLength(0) && newPos.x >= 0)
            {
                // When the direction equals dirAux, the first goal found by tag is recolored and
                // its animation stopped, on every step of the walk.
                if (dir == dirAux)
                {
                    GameObject.FindGameObjectWithTag("Finish").GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = false;
                }

                if (lvlEditorManager.board[(int)newPos.x, (int)newPos.y] == null)
                {
                    GameObject block = Instantiate(prefabBox.gameObject, newPos, Quaternion.identity);
                    lvlEditorManager.undo.blocksTemp.Add(block); //NewBox

                    block.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    lvlEditorManager.board[(int)newPos.x, (int)newPos.y] = block;
                    // Ordinary filler blocks are named "0"; the block that covers a goal takes the
                    // prefab's name instead.
                    lvlEditorManager.board[(int)newPos.x, (int)newPos.y].name = "0";
                }
                else if (lvlEditorManager.board[(int)newPos.x, (int)newPos.y].tag == "Finish")
                {
                    // The goal is hidden rather than destroyed, and the board slot now holds the
                    // new block.
                    lvlEditorManager.board[(int)newPos.x, (int)newPos.y].SetActive(false);
                    GameObject block = Instantiate(prefabBox.gameObject, newPos, Quaternion.identity);
                    lvlEditorManager.undo.blocksTemp.Add(block); //NewBox
                    block.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    lvlEditorManager.board[(int)newPos.x, (int)newPos.y] = block;
                    lvlEditorManager.board[(int)newPos.x, (int)newPos.y].name = prefabBox.name;

                    finishedLevel = true;
                    break;
                }
                else
                {
                    i++;
                }
            }
        }

        //enable touch again 
        lvlEditorManager.inputHandler.SetInputEnabled(true);

        // The step is recorded with the piece's position and range before the piece is retagged.
        if (lvlEditorManager.SaveSolutionSteps)
        {
            RangeElement elementAtual = new RangeElement(transform.position, extendBox);
            SolutionStep sol = new SolutionStep(dir, elementAtual);
            lvlEditorManager.solutionRecorder.AddStep(sol);
        }
        ReplaceThisToExtensionBlock(false);
        
        // Undo is saved after the piece has been turned into a spent block.
        lvlEditorManager.undo.SaveUndo(this);

        if (finishedLevel)
        {
            if (lvlEditorManager.SaveSolutionSteps)
            {
                // Recorded steps are written out before FinishLevel moves to the next level.
                lvlEditorManager.solutionRecorder.SaveInJson();
            }
            lvlEditorManager.FinishLevel();
            finishedLevel = true;
        }
    }



    //preview the direction for the player
    public override void Preview()
    {
        PreviewFunc(Vector3.up);
        PreviewFunc(Vector3.down);
        PreviewFunc(Vector3.right);
        PreviewFunc(Vector3.left);
    }

    public override void PreviewFunc(Vector3 dir)
    {
        Vector3 pos = transform.position;
        for (int i = extendBox, j = 0; j < i; j++)
        {
            lvlEditorManager.inputHandler.SetInputEnabled(false);
            Vector3 newPos = pos + (dir * (j));

            // Positions beyond the edge add nothing and do not lengthen the walk, so previews end
            // at the board's border.
            if (newPos.y < lvlEditorManager.board.GetLength(1) && newPos.y >= 0 && newPos.x < lvlEditorManager.board.GetLength(0) && newPos.x >= 0)
            {
                if (lvlEditorManager.board[(int)newPos.x, (int)newPos.y] == null)
                {
                    GameObject circle = Instantiate(previewCircle, newPos, Quaternion.identity);
                    circle.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    circle.name = "PreviewCircle";
                    lvlEditorManager.previewGameObjects.Add(circle);
                }
                else if (lvlEditorManager.board[(int)newPos.x, (int)newPos.y].tag == "Finish")
                {
                    GameObject finish = lvlEditorManager.board[(int)newPos.x, (int)newPos.y];

                    GameObject circle = Instantiate(previewCircle, newPos, Quaternion.identity);
                    circle.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                    circle.name = "PreviewCircle";
                    // The circle over a goal is hidden but kept in the preview list, and the goal
                    // takes the primary color.
                    circle.GetComponent<SpriteRenderer>().enabled = false;
                    lvlEditorManager.previewGameObjects.Add(circle);

                    finish.GetComponent<SpriteRenderer>().color = lvlEditorManager.colorManager.PrimaryColor();
                }
                else
                {
                    i++;
                }
            }
        }
        lvlEditorManager.inputHandler.SetInputEnabled(true);
    }
}
