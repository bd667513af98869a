using System.Collections.Generic;

/// <summary>
/// One level as stored in Resources/&lt;level&gt;.txt: the board size and the elements on it.
/// Written by the level editor and read by both level loaders through JsonUtility.
/// </summary>
[System.Serializable]
public class Puzzle
{
    public int rows;
    public int columns;
    public List<RangeElement> rangeElements = new List<RangeElement>();
    public List<Goal> goals = new List<Goal>();
    public List<WarpElement> warpElements = new List<WarpElement>();

    /// <summary>
    /// rows is the board's first index (x) and columns its second (y); levels are square.
    /// </summary>
    public Puzzle(int rows, int columns)
    {
        this.rows = rows;
        this.columns = columns;
    }

    public void AddRangeElement(RangeElement rangeElement)
    {
        rangeElements.Add(rangeElement);
    }

    public void AddGoal(Goal goal)
    {
        goals.Add(goal);
    }

    public void AddWarpElement(WarpElement warpElement)
    {
        warpElements.Add(warpElement);
    }
}
