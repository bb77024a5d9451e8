/*
 * Moves the ball under physics once Spawn's delay has enabled its collider and made its body
 * dynamic. On leaving a pad collision it breaks the pad's parent and resets the speed. Every
 * collision exit emits a hit particle. LateUpdate pushes the ball back inside the right, top and
 * left bounds only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    [NonSerialized] public new Transform transform;
    [NonSerialized] public new Rigidbody2D rigidbody;
    public SpriteRenderer visual;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody2D>();
    }

    public IEnumerator Spawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Collider2D>().enabled = true;
        rigidbody.isKinematic = false;
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        var contact = col.contacts[0];
        bool isPad = contact.collider.CompareTag("Pad");
        if (isPad)
        {
            col.collider.GetComponent<PadCollision>().parent.Break();
            // The direction is kept and the speed is reset from gameSpeed: 24 at speed 1, and 24 ×
            // 1.5 = 36 at speed 2.
            rigidbody.velocity = rigidbody.velocity.normalized * 24f * (1f + (GameLogic.i.gameSpeed - 1f) * 0.5f);
        }
        GameLogic.i.EmitHitParticle(col.contacts[0].point, isPad);
    }

    private void LateUpdate()
    {
        bool isOut = false;
        Vector3 pos = transform.position;
        Vector3 fixedPos = pos;

        if (pos.x > GameLogic.i.boundsMax.x)
        {
            isOut = true;
            // A breached edge puts the ball 0.63 units inside it, and the velocity is left
            // unchanged.
            fixedPos.x = GameLogic.i.boundsMax.x - 0.63f;
        }
        if (pos.y > GameLogic.i.boundsMax.y)
        {
            isOut = true;
            fixedPos.y = GameLogic.i.boundsMax.y - 0.63f;
        }
        if (pos.x < GameLogic.i.boundsMin.x)
        {
            isOut = true;
            fixedPos.x = GameLogic.i.boundsMin.x + 0.63f;
        }
        if (isOut)
        {
            transform.position = fixedPos;
        }
    }
}
