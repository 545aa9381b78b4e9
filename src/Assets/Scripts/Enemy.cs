/*
 * Moves a pooled enemy in one of four grid directions every frame and picks a new open direction
 * whenever it touches a wall. Awake caches the body, the renderer and the starting color, and init
 * must run after each Get from the pool to restore full opacity, movement and a random heading.
 * Overlapping another enemy fades the sprite to half alpha. Staying inside a bomb effect sends the
 * enemy back to the pool and lowers PlayerManager's enemy count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Added once per Update with no deltaTime scaling, so at 60 frames a second the enemy covers
    /// 0.06 × 60 = 3.6 units.
    /// </summary>
    private float speed = 0.06f;
    private Rigidbody2D rig;
    private SpriteRenderer spr;
    /// <summary>
    /// Set false when randomfx finds all four directions blocked, and Update then retries randomfx
    /// every frame until one opens.
    /// </summary>
    private bool isCanmove = true;

    private int fangxiang;
    private Vector2 weiyi;

    /// <summary>
    /// Copy of the sprite's color, where only alpha is changed and written back.
    /// </summary>
    Color color = new Color();

    private void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        spr = GetComponent<SpriteRenderer>();
        color = spr.color;
    }

    public void init()
    {
        color.a = 1;
        spr.color = color;
        isCanmove = true;
        // The starting heading is not checked against walls, and a blocked start is corrected when
        // the Wall trigger fires.
        move(Random.Range(0, 4));
    }

    /// <summary>
    /// Index 0 is up, 1 down, 2 left and 3 right, the same codes randomfx collects; any other value
    /// keeps the previous heading.
    /// </summary>
    private void move(int t)
    {
        switch (t)
        {
            case 0:
                weiyi = Vector2.up;
                break;
            case 1:
                weiyi = Vector2.down;
                break;
            case 2:
                weiyi = Vector2.left;
                break;
            case 3:
                weiyi = Vector2.right;
                break;
        }
    }

    private void Update()
    {
        if (isCanmove)
        {

            // The cast drops z so the offset can be added in 2D.
            rig.MovePosition((Vector2)transform.position + (weiyi *speed));
           
        }
        else
        {
            randomfx();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            color.a = 0.5f;
            spr.color = color;
        }
        if (collision.CompareTag("Wall")||collision.CompareTag("SuperWall"))
        {
            randomfx();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
       
            // Runs on leaving any collider, and OnTriggerStay2D dims the sprite again while
            // another enemy still overlaps.
            color.a = 1;
            spr.color = color;
       
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("BombEffect"))
        {
            Objectpool.Instance.Add(ObjectType.Enemy,gameObject);
            PlayerManager.Instance.enemyCount--;
        }
        if (collision.CompareTag("Enemy"))
        {
            color.a = 0.5f;
            spr.color = color;
        }
    }

    private void randomfx()
    {
        List<int> l = new List<int>();
        // Snaps to whole coordinates so the probes start from a tile center, for example (2.47,
        // 3.06) becomes (2, 3).
        transform.position = new Vector2(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
        // The mask 256 is 1 << 8, so only colliders on layer 8 (the layer door and props use while
        // blocking) count as obstacles within 0.7 units.
        if (!Physics2D.Raycast(transform.position, Vector2.up, 0.7f, 256))
        {
            l.Add(0);
        }
        if (!Physics2D.Raycast(transform.position, Vector2.down, 0.7f, 256))
        {
            l.Add(1);
        }
        if (!Physics2D.Raycast(transform.position, Vector2.left, 0.7f, 256))
        {
            l.Add(2);
        }
        if (!Physics2D.Raycast(transform.position, Vector2.right, 0.7f, 256))
        {
            l.Add(3);
        }
        if (l.Count > 0)
        {
            isCanmove = true;
            // The pick is uniform over the open directions; for example, l = {1, 3} gives index 0
            // or 1, meaning down or right.
            int i = Random.Range(0, l.Count);

            move(l[i]);
        }
        else
        {
            isCanmove = false;
        }
    }

    /// <summary>
    /// Draws the four 0.7-unit probe rays, with up in red and the rest in green.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 0.7f));
        Gizmos.color = Color.green;
        
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, -0.7f));
       
       
       Gizmos.DrawLine(transform.position, transform.position + new Vector3(0.7f, 0));
       
       Gizmos.DrawLine(transform.position, transform.position + new Vector3(-0.7f, 0));
    }
}
