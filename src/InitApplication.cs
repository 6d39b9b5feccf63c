using UnityEngine;

/// <summary>
/// Application start; isBrzil is the debug flag set by DebugLeague.showContracts.
/// </summary>
public class InitApplication : MonoBehaviour
{
    public static bool isBrzil;
}
