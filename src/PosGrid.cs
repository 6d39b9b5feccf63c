using UnityEngine;

/// <summary>
/// One cell of the pass layout: pos.x from -1 (left) to 1, pos.z from 0 (top) to 1; index is its
/// place in PlayerPosForPass.grids.
/// </summary>
public class PosGrid
{
    public Vector3 pos;
    public int index;
}
