using UnityEngine;

/// <summary>
/// Tutorial finger: state 0 rests, 1 presses down, 2 holds and drags.
/// </summary>
public class TutoFinger : MonoBehaviour
{
    public void playAni(int state)
    {
        GetComponent<Animator>().SetTrigger("state" + state);
    }
}
