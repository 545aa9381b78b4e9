/*
 * A wall tile that a bomb effect opens into a door, and touching the opened door sends
 * PlayerManager to the next level. init restores the blocking wall state for reuse.
 */
using UnityEngine;

public class door : MonoBehaviour
{
    public Sprite Door;
    Sprite wall;

    SpriteRenderer spr;

    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
        // The sprite set in the scene is kept as the closed-wall look.
        wall = spr.sprite;
    }

    public void init()
    {
        gameObject.tag = "Wall";
        // Tag Wall and layer 8 make enemies bounce off this tile and block their raycasts.
        gameObject.layer = 8;
        spr.sprite = wall;
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("BombEffect"))
        {
            gameObject.tag = "Untagged";
            gameObject.layer = 0;
            spr.sprite = Door;
            // Turning the collider into a trigger lets the player walk onto the door.
            GetComponent<Collider2D>().isTrigger = true;
        }
        if (collision.CompareTag("Player"))
        {
            PlayerManager.Instance.nextLevel();
        }
    }
}
