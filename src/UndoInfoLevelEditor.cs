/*
 * One undo record: the editor box that extended and the blocks its extension created.
 */
using System.Collections.Generic;
using UnityEngine;
public class UndoInfoLevelEditor {
	public BoxLevelEditor box;
	public List<GameObject> blocks;
	public UndoInfoLevelEditor(BoxLevelEditor box, List<GameObject> blocks){
		this.box = box;
		this.blocks = blocks;
	}
}
