using UnityEngine;

/// <summary>
/// One teammate-opponent pair and its squared distance.
/// </summary>
public class AssignData
{
    public GameObject friend;
    public GameObject enemey;
    public float disSqrt;
}
