using UnityEngine;

/// <summary>
/// Tutorial finger: state 0 rests, 1 presses down, 2 holds and drags.
/// </summary>
public class TutoFinger : MonoBehaviour
{
    public int state;

    public void playAni(int state)
    {
        this.state = state;
        GetComponent<Animator>().SetTrigger("state" + state);
    }
}
