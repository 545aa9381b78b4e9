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
        // Scene builders are passed in build-index order, so index 0 is the home screen and 1 the
        // game.
        Engine.Open(new Action[] { Scenes.Home, Scenes.Game }, scene);
    }

    // typed lines, as the player types them; the last screen comes back
    static string Do(params string[] lines)
    {
        // With no lines given, null comes back.
        string screen = null;
        foreach (string line in lines)
        {
            screen = Engine.Do(line);
        }
        return screen;
    }

    // the tile at (x, y) on a level-1 screen, where the camera stands at (0, 0)
    static char Tile(string screen, int x, int y)
    {
        // Rows run from the top, so y = 4 is row 0 and y = -4 is row 8, while x = -8 is column 0;
        // Tile(screen, -7, 3) reads row 1, column 1, the player's starting tile.
        return screen.Split('\n')[4 - y][x + 8];
    }

    static int Count(string screen, char tile)
    {
        // Only the first nine rows are the map; the lines after them hold the HP, level, time,
        // enemy and sound text, whose letters must not be counted.
        return string.Concat(screen.Split('\n').Take(9)).Count(c => c == tile);
    }

    // level 1 under way with no breakable walls, props, door or enemies: a test places what it needs; the door comes back
    static GameObject EmptyLevel()
    {
        Open(1);
        // After 60 waits the level-start pause is over and Time.timeScale is back to 1, as
        // LevelOneIsBuilt checks.
        Do("wait 60");
        // The door also carries the Wall tag, so it is picked out before the loop below switches
        // it off with the walls.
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
        // The bomb comes from the pool at the tile and Boom is called directly with the range,
        // 0.1f and an empty callback, so flames appear within a few waits instead of after a
        // player's fuse.
        Objectpool.Instance.Get(ObjectType.bomb, new Vector2(x, y)).GetComponent<bomb>().Boom(range, 0.1f, () => { });
    }

    [Fact]
    public void HomePlaysOrQuits()
    {
        Open(0);
        // The home screen lists just its two buttons; Play plus one wait loads the game, whose HUD
        // shows HP.
        Assert.Equal("Play\nQuit\n", Engine.Screen());
        Assert.Contains("HP：3", Do("click Play", "wait 1"));

        Open(0);
        StringWriter output = new StringWriter();
        // After Quit, the later Play click must not bring the game up, so HP never reaches the
        // output.
        Engine.Run(new StringReader("click Quit\nclick Play\nwait 1\n"), output);
        Assert.DoesNotContain("HP", output.ToString());
    }

    [Fact]
    public void LevelOneIsBuilt()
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
                // Super walls are the border (|x| = 8 or |y| = 4) and every tile where both
                // coordinates are even: (2, -2) is '#', (1, 2) is not.
                bool super = Math.Abs(x) == 8 || Math.Abs(y) == 4 || (x % 2 == 0 && y % 2 == 0);
                Assert.Equal(super, Tile(screen, x, y) == '#');
            }
        }
        // 12 walls, the hidden door and 10 hidden props
        Assert.Equal(23, Count(screen, '+'));
        Assert.Equal(23, GameObject.FindGameObjectsWithTag("Wall").Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        // The player starts at (-7, 3), and the tiles right of him and below him are kept free.
        Assert.Equal("P..", "" + Tile(screen, -7, 3) + Tile(screen, -6, 3) + Tile(screen, -7, 2));
    }

    [Fact]
    public void PlayerMovesAndWallsStopHim()
    {
        EmptyLevel();
        string screen = Do("RightArrow 10");
        Assert.Equal('P', Tile(screen, -6, 3));
        // (-6, 2) has both coordinates even, so it is a super wall and DownArrow leaves him at
        // (-6, 3).
        screen = Do("DownArrow 10", "UpArrow 10");
        Assert.Equal('P', Tile(screen, -6, 3));
        screen = Do("LeftArrow 10", "S 20");
        // S 20 carries him two tiles down from (-7, 3) to (-7, 1).
        Assert.Equal('P', Tile(screen, -7, 1));

        // on a bigger map the camera follows him into the corner
        Do("N", "N", "N", "wait 60");
        // The camera's position is checked to two decimal places.
        Assert.Equal(-2, Camera.main.transform.position.x, 2);
        Assert.Equal(2, Camera.main.transform.position.y, 2);
    }

    [Fact]
    public void BombExplodesAfterTwoSeconds()
    {
        EmptyLevel();
        string screen = Do("Space");
        Assert.Equal('o', Tile(screen, -7, 3));
        Assert.Contains("sound: fire", screen);
        // one bomb at a time: none while it waits
        Assert.DoesNotContain("fire", Do("DownArrow 20", "Space"));
        screen = Do("wait 78");
        Assert.Equal('o', Tile(screen, -7, 3));
        screen = Do("wait 1");
        // The bomb still stands after the 78 waits and explodes on the next one: flames on its
        // tile and on the free tiles right and below, while the super wall at (-8, 3) stays '#'.
        Assert.Equal("***#", "" + Tile(screen, -7, 3) + Tile(screen, -6, 3) + Tile(screen, -7, 2) + Tile(screen, -8, 3));
        Assert.Contains("sound: boom", screen);
        Assert.Equal(0, Count(Do("wait 25"), '*'));
        // The player moved down to (-7, 1) with DownArrow 20, so once the flames are gone a new
        // bomb lands there.
        Assert.Equal('o', Tile(Do("Space"), -7, 1));
    }

    [Fact]
    public void FlamesBreakWallsAndPassThemButNotWallsThatStand()
    {
        EmptyLevel();
        Objectpool.Instance.Get(ObjectType.wall, new Vector2(-3, 3));
        Bomb(-4, 3, 2);
        string screen = Do("wait 6");
        // Range 2 from (-4, 3): flames reach two tiles left, the breakable wall at (-3, 3) and
        // (-2, 3) beyond it, but stop at the super wall at (-4, 2), so (-4, 1) stays '.'.
        Assert.Equal("*****#.", "" + Tile(screen, -6, 3) + Tile(screen, -5, 3) + Tile(screen, -4, 3) + Tile(screen, -3, 3) + Tile(screen, -2, 3) + Tile(screen, -4, 2) + Tile(screen, -4, 1));
        // Once the flames die down, the wall at (-3, 3) is gone.
        Assert.Equal('.', Tile(Do("wait 25"), -3, 3));
    }

    [Fact]
    public void FlamesUncoverAPropAndThePlayerTakesIt()
    {
        EmptyLevel();
        GameObject prop = Objectpool.Instance.Get(ObjectType.props, new Vector2(-6, 3));
        prop.GetComponent<props>().prosps = new[] { new prosp { proType = proType.Hp, sprite = new Sprite { name = "Hp" } } };
        // The hidden prop at (-6, 3) blocks him, so he stays at (-7, 3).
        Assert.Equal('P', Tile(Do("RightArrow 10"), -7, 3));
        Bomb(-5, 3, 1);
        Assert.Equal('H', Tile(Do("wait 31"), -6, 3));
        string screen = Do("RightArrow 10");
        Assert.Equal('P', Tile(screen, -6, 3));
        Assert.Contains("HP：4", screen);
        Assert.False(prop.activeSelf);

        prop = Objectpool.Instance.Get(ObjectType.props, new Vector2(-5, 3));
        prop.GetComponent<props>().prosps = new[] { new prosp { proType = proType.Speed, sprite = new Sprite { name = "Speed" } } };
        Bomb(-4, 3, 1);
        // With the Speed prop taken, RightArrow 40 carries him all the way to (-1, 3).
        Assert.Equal('P', Tile(Do("wait 31", "RightArrow 40"), -1, 3));
    }

    [Fact]
    public void OpenDoorLeadsOnOnlyWithNoEnemyLeft()
    {
        GameObject door = EmptyLevel();
        GameObject[] superWalls = GameObject.FindGameObjectsWithTag("SuperWall");
        door.SetActive(true);
        door.transform.position = new Vector2(-6, 3);
        Bomb(-5, 3, 1);
        Assert.Equal('D', Tile(Do("wait 31"), -6, 3));
        // Stepping onto the uncovered door while an enemy is still counted leaves the level at 1.
        Assert.Contains("Level：1", Do("RightArrow 10", "LeftArrow 10"));
        PlayerManager.Instance.enemyCount = 0;
        string screen = Do("RightArrow 10", "wait 60");
        Assert.EndsWith("Level：2\nTime：180\nEnemy：2\nLevel 2\n", screen);
        Assert.Equal('P', Tile(screen, -7, 3));
        // Level 2 keeps the very same super-wall objects.
        Assert.Equal(superWalls, GameObject.FindGameObjectsWithTag("SuperWall"));
    }

    [Fact]
    public void EnemiesWalkTheCorridorsAndDieInFlames()
    {
        EmptyLevel();
        GameObject enemy = Objectpool.Instance.Get(ObjectType.Enemy, new Vector2(-3, 1));
        enemy.GetComponent<Enemy>().init();
        for (int i = 0; i < 200; i++)
        {
            Do("wait 1");
            Vector2 at = enemy.transform.position;
            // The enemy never stands on a super-wall tile (both rounded coordinates even) and
            // stays inside the border.
            Assert.False(Math.Abs(Math.Round(at.x)) % 2 == 0 && Math.Abs(Math.Round(at.y)) % 2 == 0, at.ToString());
            Assert.InRange(at.x, -7.2, 7.2);
            Assert.InRange(at.y, -3.2, 3.2);
        }
        // two enemies on one tile see through each other until they part
        GameObject other = Objectpool.Instance.Get(ObjectType.Enemy, enemy.transform.position);
        other.GetComponent<Enemy>().init();
        Do("wait 1");
        // Two enemies sharing a tile show each other at alpha 0.5; once one goes back to the pool
        // the other is opaque again.
        Assert.Equal(0.5f, enemy.GetComponent<SpriteRenderer>().color.a);
        Objectpool.Instance.Add(ObjectType.Enemy, other);
        Do("wait 1");
        Assert.Equal(1, enemy.GetComponent<SpriteRenderer>().color.a);

        Bomb(Mathf.RoundToInt(enemy.transform.position.x), Mathf.RoundToInt(enemy.transform.position.y), 1);
        Assert.Contains("Enemy：0", Do("wait 10"));
        Assert.False(enemy.activeSelf);
    }

    [Fact]
    public void HurtThenBlinkThenDie()
    {
        EmptyLevel();
        GameObject enemy = Objectpool.Instance.Get(ObjectType.Enemy, new Vector2(-7, 3));
        enemy.GetComponent<Enemy>().init();
        // An enemy on the player's tile costs one HP.
        Assert.Contains("HP：2", Do("wait 1"));
        Objectpool.Instance.Add(ObjectType.Enemy, enemy);
        // blinking: flames do nothing
        Objectpool.Instance.Get(ObjectType.BombEffect, new Vector2(-7, 3));
        // Flames placed straight on the player during the blink that follows a hit take nothing;
        // after 130 waits they hurt again.
        Assert.Contains("HP：2", Do("wait 130"));
        Objectpool.Instance.Get(ObjectType.BombEffect, new Vector2(-7, 3));
        Assert.Contains("HP：1", Do("wait 130"));
        Objectpool.Instance.Get(ObjectType.BombEffect, new Vector2(-7, 3));
        Assert.DoesNotContain("Game Over", Do("wait 45"));
        string screen = Do("wait 10");
        Assert.Contains("HP：0", screen);
        Assert.EndsWith("Game Over\nAgain\nHome\n", screen);
        // The last HP is lost between 45 and 55 waits after the third flame, and time then stops.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TimeRunsOut()
    {
        EmptyLevel();
        Assert.Contains("Time：119", Do("wait 51"));
        PlayerManager.Instance.time = 1;
        // With the counter set to 1, one wait is not enough to end the game, but 60 more are.
        Assert.DoesNotContain("Game Over", Do("wait 1"));
        string screen = Do("wait 60");
        Assert.Contains("Time：0\n", screen);
        Assert.Contains("Game Over", screen);
    }

    [Fact]
    public void AgainOrHomeAfterGameOver()
    {
        EmptyLevel();
        Do("N");
        PlayerManager.Instance.time = 0;
        Assert.Contains("Game Over", Do("wait 60"));
        string screen = Do("click Again", "wait 60");
        Assert.EndsWith("HP：3\nLevel：1\nTime：120\nEnemy：1\nLevel 1\n", screen);
        PlayerManager.Instance.time = 0;
        // Again restarts level 1 with full HP and time; Home goes back to the two-button home
        // screen.
        Assert.Equal("Play\nQuit\n", Do("wait 1", "click Home", "wait 1"));
    }

    [Fact]
    public void NSkipsToTheNextLevel()
    {
        Open(1);
        string screen = Do("wait 60", "N", "wait 1");
        Assert.EndsWith("Level：2\nTime：180\nEnemy：2\nLevel 2\n", screen);
        // N skips straight to level 2, which has two enemies.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }
}
