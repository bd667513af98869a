/*
 * Ordered list of solution steps, saved and loaded as JSON.
 */
using System.Collections.Generic;

public class Solution{

    public List <SolutionStep> solution = new List<SolutionStep>();

}
