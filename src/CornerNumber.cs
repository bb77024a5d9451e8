/*
 * Writes an integer into a Text and, unless told not to, replays the named animator state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CornerNumber : MonoBehaviour
{
    public Animator animator;
    public string anim;
    public Text text;

    public void SetNumber(int num, bool play = true)
    {
        text.text = num.ToString();
        if (play)
        {
            animator.Play(anim);
        }
    }
}
