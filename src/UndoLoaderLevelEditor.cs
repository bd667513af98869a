/*
 * Undo stack for editor extensions. Blocks created during an extension collect in blocksTemp, and
 * SaveUndo stores them together with the box. DoUndo pops the newest record, destroys its blocks
 * and restores the box.
 */
using System.Collections.Generic;
using UnityEngine;
public class UndoLoaderLevelEditor  {
    private LevelEditorManager _lvlEditorManager;
    public List<UndoInfoLevelEditor> undos;
    public List<GameObject> blocksTemp;
    public UndoLoaderLevelEditor(LevelEditorManager lvlEditorManager)
    {
        this.LvlEditorManager = lvlEditorManager;
        undos = new List<UndoInfoLevelEditor>();
        blocksTemp = new List<GameObject>();
    }
    public LevelEditorManager LvlEditorManager
    {
	    get { return _lvlEditorManager; }
	    set { _lvlEditorManager = value; }
    }
    /// <summary>
    /// Index of the newest record, kept equal to undos.Count - 1; -1 means the stack is empty.
    /// </summary>
    public int undo_id = -1;
	public void SaveUndo(BoxLevelEditor box){
		// The list is copied, so clearing blocksTemp afterwards leaves the record intact.
		UndoInfoLevelEditor undo = new UndoInfoLevelEditor(box, new List<GameObject>(blocksTemp));
		undos.Add(undo);
		undo_id++;
		blocksTemp.Clear();
	}
	/// <summary>
	/// Needs at least one record; with undo_id at -1, RemoveAt throws.
	/// </summary>
	public void RemoveUndo(){
		undos.RemoveAt(undo_id);
		undo_id--;
	}
	public void DoUndo(){
		if (undo_id > -1) {
            _lvlEditorManager.inputHandler.SetInputEnabled(false);
            _lvlEditorManager.isSelectingDirection = false;
            _lvlEditorManager.selectedTransform = null;
            // Blocks are destroyed from newest to oldest.
            for (int i=undos [undo_id].blocks.Count-1;i>=0;i--){
				 Object.Destroy (undos [undo_id].blocks[i].gameObject);
			}
			// Shows again the range text that the extension hid.
			undos [undo_id].box.text.gameObject.SetActive (true);
			undos [undo_id].box.enabled = true;
			RemoveUndo ();
            _lvlEditorManager.SetSelected(null);
            _lvlEditorManager.inputHandler.SetInputEnabled(true);
        }
	}
}
