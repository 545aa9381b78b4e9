/*
 * Builds the game's two scenes and all its prefabs in code, then starts the engine's text loop on
 * the console. Main hands Home and Game to the engine, with Home loaded first. Home adds a home
 * behaviour and a Play and a Quit button that call it. Game builds the prefabs under an inactive
 * parent, then the camera, the managers, the object pool that holds those prefabs, and the UI
 * texts and buttons. The prefab, text and button helpers create and name each object, and the
 * engine looks objects up by that name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//游戏的两个场景和预制体：没有Unity编辑器，在这里用代码搭出来
public static class Scenes
{
    static void Main()
    {
        // The array order sets each scene's index, so index 0 is Home and is the scene built
        // first.
        Engine.Open(new Action[] { Home, Game }, 0);
        Engine.Run(Console.In, Console.Out);
    }

    public static void Home()
    {
        home home = new GameObject("home").AddComponent<home>();
        button("Play", null, home.OnClickPlay);
        button("Quit", null, home.OnClickQuit);
    }

    public static void Game()
    {
        //预制体
        Transform prefabs = new GameObject("prefabs").transform;
        // Deactivating the parent makes every prefab under it inactive in the hierarchy, so the
        // engine runs none of their behaviours, Screen does not draw them and physics ignores
        // their colliders; a copy made by Instantiate keeps the prefab's own activeSelf, which is
        // true.
        prefabs.gameObject.SetActive(false);
        GameObject superWall = prefab(prefabs, "superWall", "SuperWall", 8, "#", 1, false);
        GameObject wall = prefab(prefabs, "wall", "Wall", 8, "+", 1, false);
        wall.AddComponent<wall>();
        GameObject props = prefab(prefabs, "props", "Wall", 8, "+", 1, false);
        prosp[] prosps = new prosp[5];
        for (int i = 0; i < prosps.Length; i++)
        {
            // Each of the five entries gets the proType whose value is i and a sprite named after
            // that value, so Screen draws a placed prop as the first letter of that name.
            prosps[i] = new prosp { proType = (proType)i, sprite = new Sprite { name = ((proType)i).ToString() } };
        }
        props.AddComponent<props>().prosps = prosps;
        GameObject door = prefab(prefabs, "door", "Wall", 8, "+", 1, false);
        door.AddComponent<door>().Door = new Sprite { name = "D" };
        GameObject bomb = prefab(prefabs, "bomb", "Untagged", 0, "o", 0, false);
        bomb.AddComponent<bomb>();
        GameObject enemy = prefab(prefabs, "Enemy", "Enemy", 0, "E", 0.8f, true);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Enemy>();
        GameObject bombEffect = prefab(prefabs, "BombEffect", "BombEffect", 0, "*", 0.8f, true);
        Animator effectAnim = bombEffect.AddComponent<Animator>();
        effectAnim.defaultState = "overEffect";
        // The Animator plays overEffect again each time the effect becomes active, and 0.5 s later
        // (25 frames of 0.02 s) it sends the overEffect message to the effect's behaviours.
        effectAnim.events.Add(("overEffect", 0.5f, "overEffect"));
        bombEffect.AddComponent<BombEffect>();
        // With walls of size 1 one tile apart, a 0.8 box centred on the next tile is 1 away, above
        // the overlap limit (0.8 + 1) / 2 - 0.01 = 0.89, so the player can stand beside a wall
        // without touching it.
        GameObject player = prefab(prefabs, "Player", "Player", 0, "P", 0.8f, false);
        player.AddComponent<Rigidbody2D>();
        // There is no default state, so the gameover message is sent only 1 s (50 frames) after
        // something plays or triggers the die state.
        player.AddComponent<Animator>().events.Add(("die", 1.0f, "gameover"));
        player.AddComponent<AudioSource>();
        player.AddComponent<Player>().Fire = new AudioClip { name = "fire" };

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Camerafollow>();

        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<GameManager>().Door = door;
        PlayerManager playerManager = manager.AddComponent<PlayerManager>();
        playerManager.Player = player;
        playerManager.BoomAudio = new AudioClip { name = "boom" };
        manager.AddComponent<AudioSource>();

        Objectpool pool = new GameObject("Objectpool").AddComponent<Objectpool>();
        // The i-th prefab is registered as (ObjectType)i, so this order must follow the values of
        // ObjectType.
        GameObject[] types = { superWall, wall, props, bomb, enemy, bombEffect };
        for (int i = 0; i < types.Length; i++)
        {
            pool.types.Add(new Type { type = (ObjectType)i, prefab = types[i] });
        }

        UICtrl ui = new GameObject("UICtrl").AddComponent<UICtrl>();
        ui.Hp = text("Hp", null, "");
        ui.Level = text("Level", null, "");
        ui.Times = text("Times", null, "");
        ui.Enemy = text("Enemy", null, "");
        ui.levelAnim = new GameObject("level").AddComponent<Animator>();
        text("Text", ui.levelAnim.transform, "");
        // Again and Home are children of the gameover text, so deactivating it also hides them,
        // and click Again answers "no button" until gameover is shown.
        ui.gameover = text("gameover", null, "Game Over").gameObject;
        button("Again", ui.gameover.transform, ui.OnClikAgain);
        button("Home", ui.gameover.transform, ui.OnClickHome);
        ui.gameover.SetActive(false);
    }

    static GameObject prefab(Transform parent, string name, string tag, int layer, string sprite, float size, bool isTrigger)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.tag = tag;
        go.layer = layer;
        // The sprite is named with the one character that Screen draws for this object.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        // A size of 0, as for the bomb, adds no collider, so the object is never blocked, never
        // gets trigger messages and is never hit by a raycast.
        if (size > 0)
        {
            Collider2D collider = go.AddComponent<Collider2D>();
            collider.size = new Vector2(size, size);
            collider.isTrigger = isTrigger;
        }
        return go;
    }

    static Text text(string name, Transform parent, string s)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        Text text = go.AddComponent<Text>();
        text.text = s;
        return text;
    }

    static void button(string name, Transform parent, Action onClick)
    {
        // The label is the button's name, which is also what Engine's "click NAME" command looks
        // for.
        text(name, parent, name).gameObject.AddComponent<Button>().onClick.AddListener(onClick);
    }
}
