using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Piece whose extension wraps to the other side of the board instead of stopping at an edge.
/// </summary>
public class WarpPiece : Box
{
	// Start is called before the first frame update
	void Start () {
		Initialize();
	}

	// Overrides the general behaviour of the extend box, also replaces this box by a block box
	public override void Extend(Vector3 dir) {
		StartCoroutine(ExtendBox(dir));
	}

	// Overrides the general extend box coroutine so the blocks wrap around the board edges
	public override IEnumerator ExtendBox(Vector3 dir) {
		gameManager.inputHandler.SetInputEnabled(false);
		Vector3 pos = transform.position;
		Vector3 posBoard = pos;

        GetComponent<Animator>().Play("SaidaNum", 0, 0);

        gameManager.CleanList (gameManager.previewGameObjects);

		// nr grows by one for each occupied cell that is skipped, so extendBox counts the empty
		// cells filled, not the cells walked; the walk ends after one lap of the line.
		int nr = extendBox;

		for (int i = 0; i < nr && i < gameManager.board.GetLength(0); i++) {
            posBoard = pos + (dir * i);


            // Wraps by one board length only, which the one lap never passes; GetLength(0) serves
            // both axes, so the board is taken to be square. With width 5, x = 5 becomes 0 and
            // x = -1 becomes 4.
            int x = posBoard.x >= gameManager.board.GetLength(0) ? (int)posBoard.x - gameManager.board.GetLength(0) :
                posBoard.x < 0 ? (int)posBoard.x + gameManager.board.GetLength(0) :
                (int)posBoard.x;

            int y = posBoard.y >= gameManager.board.GetLength(0) ? (int)posBoard.y - gameManager.board.GetLength(0) :
                posBoard.y < 0 ? (int)posBoard.y + gameManager.board.GetLength(0) :
                (int)posBoard.y;

            // Pointing toward dirAux stops the finish cell's animation and sets its colour; any
            // other direction cancels the finish animation.
            if (dir == dirAux) {
				GameObject.FindGameObjectWithTag("Finish").GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
				GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = false;

			} else {
				gameManager.CancelFinishBlockAnimation();
			}

			if (gameManager.board[x, y] == null) {
				GameObject Go = Instantiate(prefabBox.gameObject, new Vector2(x, y), Quaternion.identity);
				gameManager.undo.blocksTemp.Add(Go);
				Go.GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
				gameManager.board[x, y] = Go;
				gameManager.board[x, y].name = "0";
				yield return new WaitForSeconds(0.03f);
			} else if (gameManager.board[x, y].tag == "Finish") {

				// The finish marker is hidden, not destroyed, and a block takes its place in the
				// board cell.
				gameManager.board[x, y].SetActive(false);
				// instantiate a block
				GameObject Go = Instantiate(prefabBox.gameObject, new Vector2(x, y), Quaternion.identity);
				gameManager.undo.blocksTemp.Add(Go);
				Go.GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
				gameManager.board[x, y] = Go;
				gameManager.board[x, y].name = prefabBox.name;
				finishedLevel = true;
				yield return new WaitForSeconds (0.3f);
				gameManager.soundManager.PlayFinishReachedSound ();


				// Reaching the finish ends the extension even if cells were left to fill.
				break;
			}else {
            nr++;
			}
                
                

                yield return new WaitForEndOfFrame();

        }

        gameManager.inputHandler.SetInputEnabled(true);
		// record the solution
		if (gameManager.SaveSolutionSteps) {
			// The step saves the piece's position and its base range, not the cells that were
			// skipped.
			RangeElement range = new RangeElement(transform.position, extendBox);
			SolutionStep step = new SolutionStep(dir, range);
			gameManager.solutionRecorder.AddStep(step);
		}
        // The piece becomes an extension block before the undo is saved, so DoUndo re-enables this
        // box later.
        ReplaceThisToExtensionBlock(false);
        
        // Saves after all blocks are placed, so the new undo entry holds every block from this
        // move.
        gameManager.undo.SaveUndo(this);

		// finished level if finish was reached
		if (finishedLevel) {
			gameManager.FinishLevel();
			finishedLevel = true;
			gameManager.PlayerPlayedAPiece = false;
			if (gameManager.SaveSolutionSteps) {
				gameManager.SaveSolution();
			}
			// UnlockedLevel below 2 means the player is still in the tutorial levels.
			if(gameManager.playerData.UnlockedLevel < 2)
				gameManager.tutorialManager.FinishTutorial();
		} else {
			gameManager.NoPiecesPlayRestartAnimation();
			if(gameManager.playerData.UnlockedLevel < 2)		
				StartCoroutine(gameManager.tutorialManager.wrongWay());
		}
    }

	// The previews of Preview that have not ended yet
	int previewsRunning;

	// Overrides the general initial preview box to preview once in all four directions
	public override void Preview() {
		// Four previews run at the same time, one per direction, each switching input off; the
		// last one to end switches it back on.
		previewsRunning = 4;
		StartCoroutine(PreviewFunc(Vector3.up));
		StartCoroutine(PreviewFunc(Vector3.down));
		StartCoroutine(PreviewFunc(Vector3.right));
		StartCoroutine(PreviewFunc(Vector3.left));
	}

	// Override the general PreviewFunc coroutine to calculate the warp preview
	public override IEnumerator PreviewFunc(Vector3 dir) {
		Vector3 pos = transform.position;
		int nr = extendBox;
			

		for (int i = 0; i < nr && i < gameManager.board.GetLength(0); i++) {
			gameManager.inputHandler.SetInputEnabled(false);
			
            Vector3 posBoard = pos + (dir * i);

			
            // Uses the same wrap as ExtendBox so the preview shows exactly the cells a move would
            // fill.
            int x = posBoard.x >= gameManager.board.GetLength(0) ? (int)posBoard.x - gameManager.board.GetLength(0) :
                posBoard.x < 0 ? (int)posBoard.x + gameManager.board.GetLength(0) :
                (int)posBoard.x;

            int y = posBoard.y >= gameManager.board.GetLength(0) ? (int)posBoard.y - gameManager.board.GetLength(0) :
                posBoard.y < 0 ? (int)posBoard.y + gameManager.board.GetLength(0) :
                (int)posBoard.y;

            if (gameManager.board[x, y] == null) {
				GameObject Go = Instantiate (previewCircle, new Vector2(x, y), Quaternion.identity);
				Go.GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
				Go.name = "PreviewCircle";
				gameManager.previewGameObjects.Add (Go);
                
                yield return new WaitForSeconds(0.05f);
			} else if(gameManager.board[x, y].tag == "Finish") {
				GameObject finishGO = gameManager.board[x,y];
				GameObject Go = Instantiate (previewCircle, new Vector2(x, y), Quaternion.identity);
				Go.GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
				Go.name = "PreviewCircle";
				// A hidden circle on the finish cell is kept in previewGameObjects so clearing the
				// preview handles it, while the finish animation shows instead.
				Go.GetComponent<SpriteRenderer>().enabled = false;
				gameManager.previewGameObjects.Add (Go);

                GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().enabled = true;
				finishGO.GetComponent<Animator>().Play("Finish", 0 , 0);
				finishGO.GetComponent<SpriteRenderer>().color = gameManager.colorManager.PrimaryColor();
			}else {
				// Unlike ExtendBox, the preview does not stop at the finish, so it marks the cells
				// beyond it as well.
				nr++;
			}

        }

        if (--previewsRunning == 0)
            gameManager.inputHandler.SetInputEnabled(true);
    }
}
