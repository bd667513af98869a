// Undo command: each undo holds the blocks a box placed together with that box, so undoing removes those blocks and restores the box
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
/// <summary>
/// One undoable move: the box that was used and the blocks it placed.
/// </summary>
public class UndoInfo
    {
        public Box box; 
        public List<GameObject> blocks;
        
        public UndoInfo(Box box, List<GameObject> blocks)
        {
            this.box = box; 
            this.blocks = blocks;
        }
    }

public class UndoLoader
{
        private GameManager _gameManager;

        public List<UndoInfo> undos; 

        // List to track the blocks placed by the current move
        public List<GameObject> blocksTemp;
        
        /// <summary>
        /// Index of the newest entry in undos; -1 when the list is empty, so it always equals
        /// undos.Count - 1.
        /// </summary>
        public int undo_id = -1;
        public UndoLoader (GameManager gameManager)
        {
            GameManager = gameManager;

            undos = new List<UndoInfo>();

            blocksTemp = new List<GameObject>();
       }

        public GameManager GameManager
        {
            get 
            { 
                return _gameManager;
            }
            set
            {
                _gameManager = value;
            }
        }
        

        public void SaveUndo(Box box) // save an undo to the stack
        {
		// Copies blocksTemp because that list is cleared and reused for the next move.
		UndoInfo undo = new UndoInfo(box, new List<GameObject>(blocksTemp));

            undos.Add(undo);
            undo_id++;
		blocksTemp.Clear ();

	}

        public void RemoveUndo() // remove the last undo 
        {
            // Removes the last entry only; calling it with an empty stack throws, since undo_id is
            // then -1.
            undos.RemoveAt(undo_id);
            undo_id--;
        }
        
        public IEnumerator DoUndo() // Do a undo function
        {
            _gameManager.inputHandler.SetInputEnabled(false);
		_gameManager.isSelectingDirection = false;
            _gameManager.selectedTransform = null;
            // remove the blocks the box placed
            for (int i = undos[undo_id].blocks.Count - 1; i >= 0; i--)
            {
                undos[undo_id].blocks[i].GetComponent<Animator>().Play("Saida", 0, 0);

                Object.Destroy (undos[undo_id].blocks[i].gameObject, 0.3f);
                    yield return new WaitForSeconds (0.03f);
            }
            yield return new WaitForSeconds(0.1f);
            
            // restores the box 
            undos[undo_id].box.GetComponent<Animator>().Play("EntradaNum", 0 , 0);
		undos[undo_id].box.enabled = true;

		// remove the undo from the list 
		RemoveUndo();
		yield return new WaitForSeconds (0.2f);

		_gameManager.SetSelected (null);
		_gameManager.inputHandler.SetInputEnabled(true);
		_gameManager.NoPiecesPlayRestartAnimation ();
	}
}
