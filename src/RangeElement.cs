/*
 * Models a board element at a grid position with an integer range and answers line-of-sight
 * questions about other positions. The directional checks compare exact coordinates, so two points
 * count as inline only when they share x (above or below) or y (left or right). IsInline combines
 * the four directional checks with equality of position. GetAllElementsInBetween uses the same
 * rule to pick one of four unit steps, then walks from the element toward a goal and returns every
 * cell it passes, goal included.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RangeElement
{
    public Vector2 position;

    public int range;
    
    public RangeElement(Vector2 position, int range)
    {
        this.position = position;
        this.range = range;
    }

    /// <summary>
    /// Drops z so a world position can be used with the 2D overload.
    /// </summary>
    public List<Vector2> GetAllElementsInBetween(Vector3 elementPosition)
    {
        return GetAllElementsInBetween(new Vector2(elementPosition.x, elementPosition.y));
    }

    /// <summary>
    /// Throws when the goal is the element's own cell or shares neither axis with it, so callers
    /// should check IsInline and inequality first.
    /// </summary>
    public List<Vector2> GetAllElementsInBetween(Vector2 elementPosition)
    {
        if (elementPosition.Equals(position))
        {
            throw new UnityException("Be rigorous, get it right.");
        }

        Vector2 incrementer;

        if (elementPosition.x == position.x)
        {
            if (elementPosition.y > position.y)
            {
                incrementer = new Vector2(0, 1);
            }
            else
            {
                incrementer = new Vector2(0, -1);
            }
        }
        else if (elementPosition.y == position.y)
        {
            if (elementPosition.x > position.x)
            {
                incrementer = new Vector2(1, 0);
            }
            else
            {
                incrementer = new Vector2(-1, 0);
            }
        }
        else
        {
            throw new UnityException("Goal is not inline with the Element");
        }

        var elements = new List<Vector2>();
        Vector2 iterPosition = position;

        // The step is taken before adding, so the start cell is left out and the goal is the last
        // entry: from (2,2) to (2,5) the result is (2,3), (2,4), (2,5). The loop ends only when a
        // step lands exactly on the goal.
        do {
            iterPosition = iterPosition + incrementer;
            elements.Add(new Vector2(iterPosition.x, iterPosition.y));
        } while (iterPosition.x != elementPosition.x ||
            iterPosition.y != elementPosition.y);

        return elements;
    }

    public bool IsInline(RangeElement rangeElement) {
        return this.IsInline(rangeElement.position);
    }

    public bool IsInline(Vector2 pos)
    {
        return this != null &&
            (this.position.Equals(pos) ||
            this.IsInlineAbove(pos) ||
            this.IsInlineBelow(pos) ||
            this.IsInlineToLeftOf(pos) ||
            this.IsInlineToRightOf(pos));
    }

    /// <summary>
    /// Returns false for a null argument instead of passing it to IsInline, which would read its
    /// position.
    /// </summary>
    public bool IsNotInline(RangeElement rangeElement) {
        return rangeElement != null && !this.IsInline(rangeElement);
    }

    public bool IsInlineToRightOf(RangeElement rangeElement) {
        return rangeElement != null && this.IsInlineToRightOf(rangeElement.position);
    }

    /// <summary>
    /// The name describes where this element lies relative to pos: on the same row with a larger x.
    /// </summary>
    public bool IsInlineToRightOf(Vector2 pos)
    {
        return this.position.y == pos.y &&
            this.position.x > pos.x;
    }

    public bool IsInlineToLeftOf(RangeElement rangeElement) {
        return rangeElement != null && this.IsInlineToLeftOf(rangeElement.position);
    }

    public bool IsInlineToLeftOf(Vector2 pos)
    {
        return this.position.y == pos.y &&
            this.position.x < pos.x;
    }

    public bool IsInlineAbove(RangeElement rangeElement) {
        return rangeElement != null && this.IsInlineAbove(rangeElement.position);
    }

    public bool IsInlineAbove(Vector2 pos)
    {
        return this.position.x == pos.x &&
            this.position.y > pos.y;
    }

    public bool IsInlineBelow(RangeElement rangeElement) {
        return rangeElement != null && this.IsInlineBelow(rangeElement.position);
    }

    public bool IsInlineBelow(Vector2 pos)
    {
        return this.position.x == pos.x &&
            this.position.y < pos.y;
    }
}
