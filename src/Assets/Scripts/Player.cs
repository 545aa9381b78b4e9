/*
 * Drives the player. Space drops a bomb on the rounded grid cell while bombCount allows.
 * FixedUpdate moves by the input axes times speed. Enemy or BombEffect triggers cost Hp and start
 * Injured, during which isWudi blocks further hits. Recycle returns bombs still waiting and undoes
 * the flicker between maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    float speed = 0.1f;
    public int Hp;
    public int range;
    public int bombCount = 1;
    private float boomtime;

    private Animator PlayerAnim;

    private Rigidbody2D rig;

    private SpriteRenderer spr;

    public GameObject Bomb;
    Color color = new Color();
    List<GameObject> bombList = new List<GameObject>();

    private bool isWudi;

    private void Awake()
    {
        PlayerAnim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        spr = GetComponent<SpriteRenderer>();
        color = spr.color;
        audio = GetComponent<AudioSource>();
    }

    public AudioClip Fire;
    AudioSource audio;

    void Start()
    {

    }

    public void Init(int range, int Hp, float boomtime)
    {
        this.range = range;
        this.Hp = Hp;
        this.boomtime = boomtime;
    }
    public void Recycle()
    {
        // Stopping the bomb's coroutines means its finishBoom callback never runs, so bombCount is
        // restored here instead.
        foreach (var item in bombList)
        {
            item.GetComponent<bomb>().StopAllCoroutines();
            Objectpool.Instance.Add(ObjectType.bomb, item);
            bombCount++;
        }
        bombList.Clear();
        // Stopping by name works because Injured was started by name.
        StopCoroutine("Injured");
        color.a = 1;
        spr.color = color;
        isWudi = false;
    }

    void Update()
    {
        //放炸弹
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (bombCount > 0)
            {
                audio.clip = Fire;
                audio.Play();
                bombCount--;
                GameObject bombs = Objectpool.Instance.Get(ObjectType.bomb, new Vector2(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y)));
                // Once the bomb explodes, the callback gives it back to the count and drops it
                // from bombList.
                bombs.GetComponent<bomb>().Boom(range, boomtime, () => { bombCount++; bombList.Remove(bombs); });
                bombList.Add(bombs);
            }


        }
    }

    void FixedUpdate()
    {
        //角色移动
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        PlayerAnim.SetFloat("h", x);
        PlayerAnim.SetFloat("v", y);

        // Speed is a distance per physics step, not scaled by time.
        rig.MovePosition(transform.position + new Vector3(x, y, 0) * speed);
    }

    public void gameover()
    {

        UICtrl.Instance.showUIover();
    }

    public void addspeed()
    {
        // Each call adds 0.02, capped at 0.2; from 0.1 five calls reach the cap.
        speed += 0.02f;
        if (speed >= 0.2f)
        {
            speed = 0.2f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isWudi)
        {
            return;
        }
        if (collision.CompareTag("Enemy") || collision.CompareTag("BombEffect"))
        {
            // Checked before decrementing, so Hp 1 triggers the die animation and leaves Hp at 0.
            if (Hp <= 1)
            {
                PlayerAnim.SetTrigger("die");
            }
            Hp--;
            StartCoroutine("Injured", 2.0f);
        }


    }

    IEnumerator Injured(float time)
    {
        isWudi = true;
        // Each pass blinks alpha 0.5, 0, 1 over 0.6 s; with time 2.0 that is 4 passes, about 2.4 s
        // of isWudi.
        for (int i = 0; i < time * 2; i++)
        {
            color.a = 0.5f;
            spr.color = color;
            yield return new WaitForSeconds(0.2f);
            color.a = 0;
            spr.color = color;
            yield return new WaitForSeconds(0.2f);
            color.a = 1;
            spr.color = color;
            yield return new WaitForSeconds(0.2f);
        }

        isWudi = false;
    }
}
