/*
 * A point object whose only state is its sprite.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public SpriteRenderer visual;
}
