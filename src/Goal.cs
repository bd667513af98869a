/*
 * Marks a target cell and tests whether a range element lies on the same row or column as the
 * goal, or on the goal cell itself.
 */
using UnityEngine;

[System.Serializable]
public class Goal {

    public Vector2 position;

	public Goal (Vector2 position) {
		this.position = position;
	}

	public bool IsInline(RangeElement rangeElement) {
		// For example, goal (2,5) and element (2,1) share x with 5 > 1, so IsInlineAbove holds;
		// coordinates are compared exactly.
		return rangeElement != null && (rangeElement.position.Equals(this.position) || IsInlineAbove(rangeElement) || IsInlineBelow(rangeElement) || IsInlineToLeftOf(rangeElement) || IsInlineToRightOf(rangeElement));
	}

	public bool IsNotInline(RangeElement rangeElement) {
		// A null element gives false here as well as in IsInline.
		return rangeElement != null && !IsInline(rangeElement);
	}

	public bool IsInlineToRightOf(RangeElement rangeElement) {
		return position.y == rangeElement.position.y && position.x > rangeElement.position.x;
	}

	public bool IsInlineToLeftOf(RangeElement rangeElement) {
		return position.y == rangeElement.position.y && position.x < rangeElement.position.x;
	}

	public bool IsInlineAbove(RangeElement rangeElement) {
		return position.x == rangeElement.position.x && position.y > rangeElement.position.y;
	}

	public bool IsInlineBelow(RangeElement rangeElement) {
		return position.x == rangeElement.position.x && position.y < rangeElement.position.y;
	}
}
