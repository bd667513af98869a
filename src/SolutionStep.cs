/*
 * One recorded move: a direction plus the element it applies to. Each constructor fills either the
 * range element or the warp element and leaves the other unset.
 */
using UnityEngine;

[System.Serializable]
public class SolutionStep
{
    public RangeElement rangeElements;
    public WarpElement warpElements;
    public Vector2 direction;

    public SolutionStep(Vector2 dir, RangeElement rangeElement)
    {
        direction = dir;
        rangeElements = rangeElement;
    }

    public SolutionStep(Vector2 dir, WarpElement warpElement)
    {
        direction = dir;
        warpElements = warpElement;
    }

}
