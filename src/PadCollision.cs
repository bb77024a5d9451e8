using UnityEngine;

/// <summary>
/// Sits on a pad's line, tagged "Pad", and leads a hit back to its pad.
/// </summary>
public class PadCollision : MonoBehaviour
{
    public Pad parent;
}
