using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Open(int scene)
    {
        Engine.Open(new Action[] { Scenes.Home, Scenes.Game }, scene);
    }

    // typed lines, as the player types them; the last screen comes back
    static string Do(params string[] lines)
    {
        string screen = Engine.Screen();
        foreach (string line in lines)
        {
            screen = Engine.Do(line);
        }
        return screen;
    }

    // the tile at (x, y) on a level-1 screen, where the camera stands at (0, 0)
    static char Tile(string screen, int x, int y)
    {
        return screen.Split('\n')[4 - y][x + 8];
    }

    static int Count(string screen, char tile)
    {
        return string.Concat(screen.Split('\n').Take(9)).Count(c => c == tile);
    }

    // level 1 under way with no breakable walls, props, door or enemies: a test places what it needs; the door comes back
    static GameObject EmptyLevel()
    {
        Open(1);
        Do("wait 60");
        GameObject door = GameObject.FindGameObjectsWithTag("Wall").First(go => go.GetComponent<door>() != null);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Wall"))
        {
            go.SetActive(false);
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Objectpool.Instance.Add(ObjectType.Enemy, go);
        }
        return door;
    }

    static void Bomb(int x, int y, int range)
    {
        Objectpool.Instance.Get(ObjectType.bomb, new Vector2(x, y)).GetComponent<bomb>().Boom(range, 0.1f, () => { });
    }

    [Fact]
    public void J1_HomePlaysOrQuits()
    {
        Open(0);
        Assert.Equal("Play\nQuit\n", Engine.Screen());
        Assert.Contains("HP：3", Do("click Play", "wait 1"));

        Open(0);
        StringWriter output = new StringWriter();
        Engine.Run(new StringReader("click Quit\nclick Play\nwait 1\n"), output);
        Assert.DoesNotContain("HP", output.ToString());
    }

    [Fact]
    public void J2_LevelOneIsBuilt()
    {
        Open(1);
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        string screen = Do("wait 59");
        Assert.Equal(1, Time.timeScale);
        Assert.EndsWith("HP：3\nLevel：1\nTime：120\nEnemy：1\nLevel 1\n", screen);
        for (int x = -8; x <= 8; x++)
        {
            for (int y = -4; y <= 4; y++)
            {
                bool super = Math.Abs(x) == 8 || Math.Abs(y) == 4 || (x % 2 == 0 && y % 2 == 0);
                Assert.Equal(super, Tile(screen, x, y) == '#');
            }
        }
        // 12 walls, the hidden door and 10 hidden props
        Assert.Equal(23, Count(screen, '+'));
        Assert.Equal(23, GameObject.FindGameObjectsWithTag("Wall").Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal("P..", "" + Tile(screen, -7, 3) + Tile(screen, -6, 3) + Tile(screen, -7, 2));
    }

    [Fact]
    public void J3_PlayerMovesAndWallsStopHim()
    {
        EmptyLevel();
        string screen = Do("RightArrow 10");
        Assert.Equal('P', Tile(screen, -6, 3));
        screen = Do("DownArrow 10", "UpArrow 10");
        Assert.Equal('P', Tile(screen, -6, 3));
        screen = Do("LeftArrow 10", "S 20");
        Assert.Equal('P', Tile(screen, -7, 1));

        // on a bigger map the camera follows him into the corner
        Do("N", "N", "N", "wait 60");
        Assert.Equal(-2, Camera.main.transform.position.x, 2);
        Assert.Equal(2, Camera.main.transform.position.y, 2);
    }
}
