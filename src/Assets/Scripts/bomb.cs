/*
 * After the delay given to Boom, spawns blast effects on the bomb's cell and up to range cells in
 * each direction. It then plays the sound, returns itself to the pool and calls the callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class bomb : MonoBehaviour
{
    public GameObject BoomEffect;

    int range;

    Action finishBoom;

    public void Boom(int range, float Boomtime, Action action)
    {
        this.range = range;
        StartCoroutine("DelayBoom", Boomtime);
        finishBoom = action;
    }

    IEnumerator DelayBoom(float boomtime)
    {
        yield return new WaitForSeconds(boomtime);

        Objectpool.Instance.Get(ObjectType.BombEffect, transform.position);

        Spread(Vector2.left);
        Spread(Vector2.right);
        Spread(Vector2.up);
        Spread(Vector2.down);
        PlayerManager.Instance.playBoom();
        Objectpool.Instance.Add(ObjectType.bomb, gameObject);
        finishBoom();

    }

    private void Spread(Vector2 fx)
    {
        for (int i = 1; i <= range; i++)
        {
            Vector2 pos = (Vector2)transform.position + (fx * i);

            // A superwall stops the blast in that direction; other cells, ordinary walls included,
            // get an effect.
            if (PlayerManager.Instance.isSuperwallpos(pos))
            {
                break;
            }
            Objectpool.Instance.Get(ObjectType.BombEffect, pos);
        }
    }

}
