/*
 * A destructible block that hides a random pickup. The first bomb-effect contact turns it into a
 * trigger showing one of the prosps entries. A player touching it then gains that effect, and the
 * block resets and returns to the pool. prosp pairs a pickup type with its sprite.
 */
using UnityEngine;
using System;

public enum proType
{
    Hp,
    Bomb,
    Range,
    Time,
    Speed
}
/// <summary>
/// Serializable so the prosps array can be filled in the inspector.
/// </summary>
[Serializable]
public class prosp
{
    public proType proType;
    public Sprite sprite;
}
public class props : MonoBehaviour
{
    public prosp[] prosps;


    SpriteRenderer spr;

    proType proType;

    /// <summary>
    /// The default sprite doubles as the "not yet revealed" marker tested in OnTriggerEnter2D.
    /// </summary>
    Sprite defsp;

    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
        defsp = spr.sprite;
    }

    public void init()
    {
        gameObject.tag = "Wall";
        gameObject.layer = 8;
        GetComponent<Collider2D>().isTrigger = false;

        spr.sprite = defsp;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("BombEffect"))
        {
            // Once revealed, the sprite differs from defsp, so later bombs do not reroll the
            // pickup.
            if (spr.sprite == defsp)
            {
                gameObject.tag = "Untagged";
                gameObject.layer = 0;
                GetComponent<Collider2D>().isTrigger = true;
                // The integer upper bound is exclusive; for example, 5 entries give an index from
                // 0 to 4.
                int s = UnityEngine.Random.Range(0, prosps.Length);
                spr.sprite = prosps[s].sprite;
                proType = prosps[s].proType;
            }

        }
        if (collision.CompareTag("Player"))
        { 
            Player player = collision.GetComponent<Player>();
            switch (proType)
            {
                case proType.Hp:
                    player.Hp += 1;
                    break;
                case proType.Bomb:
                    player.bombCount += 1;
                    break; 
                case proType.Range:
                    player.range += 1;
                    break;
                case proType.Time:
                    // Time extends PlayerManager's shared timer by 30 instead of changing the
                    // player.
                    PlayerManager.Instance.time += 30;
                    break;
                case proType.Speed:
                    player.addspeed();
                    break;
            }
            // Resetting before pooling makes the next Get start as a solid, unrevealed block.
            init();
            Objectpool.Instance.Add(ObjectType.props,gameObject);
        }

    }
}
