using UnityEngine;

/// <summary>
/// True while a player's destination is being dragged, so the shot drag does not start.
/// </summary>
public class DragPlayerDestination : MonoBehaviour
{
    public static bool isDragingPlayer;
}
