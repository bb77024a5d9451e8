using UnityEngine;

/// <summary>
/// A breakable paddle: a line with a sprite at its start and end.
/// </summary>
public class Pad : MonoBehaviour
{
    public GameObject line, start, end;

    public void Break()
    {
        Destroy(gameObject);
    }
}
