/*
 * Holds one cell's State (empty, root or domain) and its integer Id.
 */
using UnityEngine;

public class Grid  {
    public enum State
    {
        Empty = 0,
        Root = 1,
        Domain = 2,
    }
    public State state;
    public int Id;

}
