/*
 * Builds each grid level and tracks which cells are still free. CreatMap first hands every object
 * spawned for the previous map back to Objectpool, then lays superwalls, lists the free cells, and
 * fills them with walls, the door, props and enemies in that order. Each placement takes a random
 * free cell and removes it, so later kinds only get what earlier ones leave. isSuperWall lets
 * other code test a cell against the superwall list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public enum ObjectType
{
    superWall,
    wall,
    props,
    bomb,
    Enemy,
    BombEffect

}

[Serializable]
public class Type
{
    public ObjectType type;
    public GameObject prefab;
}

public class GameManager : MonoBehaviour
{

    private List<Vector2> nullPosition = new List<Vector2>();

    private List<Vector2> superwallPosition = new List<Vector2>();

    /// <summary>
    /// Objects taken from Objectpool for the current map, grouped by type, so the next CreatMap can
    /// return them.
    /// </summary>
    Dictionary<ObjectType, List<GameObject>> poolPre = new Dictionary<ObjectType, List<GameObject>>();


    public GameObject Door;

    public int X;
    public int Y;

    public int WallCount;
    public int EnemyCount;
    GameObject door = null;

    public void CreatMap(int x, int y, int wallcount, int enemycount)
    {
        // Props are reset with init before going back to the pool; the lists are cleared because
        // every Creat step below appends to them.
        foreach (var item in poolPre)
        {
            foreach (var gameobject in item.Value)
            {
                if (item.Key == ObjectType.props)
                {
                    gameobject.GetComponent<props>().init();
                }
                Objectpool.Instance.Add(item.Key, gameobject);
            }
        }
        poolPre.Clear();
        nullPosition.Clear();
        superwallPosition.Clear();

        X = x;
        Y = y;
        WallCount = wallcount;
        EnemyCount = enemycount;
        //创造不可移除的物品
        CreatSuperWall();

        FindNullPosition();

        CreatWall(); 
        CreatDoor();
        CreatProps();

        CreatEnemy();
    }

    public Vector2 GetPosition()
    {
        // This is the top-left corner of the playable area, one of the cells FindNullPosition
        // keeps clear.
        return new Vector2(-X-1, Y+1);
    }

    public bool isSuperWall(Vector2 pos)
    {
        if (superwallPosition.Contains(pos))
        {
            
            return true;
        }
        return false;
    }

    private void CreatSuperWall()
    {
        //外层和间接墙
        for (int x = -X; x <= X; x = x + 2)
        {
            // Inner pillars sit on every second cell from -X and from -Y; with X=6, Y=2 that is 7
            // × 3 = 21 cells.
            for (int y = -Y; y <= Y; y = y + 2)
            {
                superposition(new Vector2(x, y));
            }
        }

        // These rows and columns form a border ring around the playable box x from -X-1 to X+1, y
        // from -Y-1 to Y+1.
        for (int x = -X - 1; x < X + 2; x++)
        {
            superposition(new Vector2(x, Y + 2));
        }
        for (int x = -X - 1; x < X + 2; x++)
        {
            superposition(new Vector2(x, -Y - 2));
        }
        for (int y = -Y - 2; y <= Y + 2; y++)
        {
            superposition(new Vector2(X + 2, y));
        }
     
        for( int y = -Y - 2; y <= Y + 2; y++)
        {
            superposition(new Vector2(-X - 2, y));
        }

    }

    private void superposition(Vector2 pos)
    {
        superwallPosition.Add(pos);
        GameObject superwall = Objectpool.Instance.Get(ObjectType.superWall, pos);
        if (!poolPre.ContainsKey(ObjectType.superWall))
        {
            poolPre.Add(ObjectType.superWall, new List<GameObject>());
        }
        poolPre[ObjectType.superWall].Add(superwall);
    }

    private void FindNullPosition()
    {
        for (int x = -X - 1; x <= X + 1; x++)
        {
            // Mathf.Abs makes the parity test work for negative x, where C# % gives -1. Columns
            // without pillars take every row; the others take only rows between pillars. With X=6,
            // Y=2 that is 8 × 7 + 7 × 4 = 84 cells.
            if (Mathf.Abs((-X - 1) % 2) == Mathf.Abs(x % 2))
            {
                for (int y = -Y - 1; y <= Y + 1; y++)
                {
                    nullPosition.Add(new Vector2(x, y));
                }
            }
            else
            {
                for (int y = -Y - 1; y <= Y + 1; y = y + 2)
                {
                    nullPosition.Add(new Vector2(x, y));
                }
            }
        }
        // Keeps the spawn cell and its two neighbours empty; the example drops to 81 cells.
        nullPosition.Remove(new Vector2(-X - 1, Y + 1));
        nullPosition.Remove(new Vector2(-X - 1, Y));
        nullPosition.Remove(new Vector2(-X, Y + 1));
    }
    private void CreatWall()
    {
        // Capped to 70% of the free cells only when it exceeds them; with 81 cells a count of 12
        // stays 12.
        if (WallCount > nullPosition.Count)
        {
            WallCount = (int)(nullPosition.Count * 0.7);
        }
        for (int i = 0; i < WallCount; i++)
        {
            int n = UnityEngine.Random.Range(0, nullPosition.Count);
            GameObject wall = Objectpool.Instance.Get(ObjectType.wall, nullPosition[n]);

            nullPosition.RemoveAt(n);
            if (!poolPre.ContainsKey(ObjectType.wall))
            {
                poolPre.Add(ObjectType.wall, new List<GameObject>());
            }
            poolPre[ObjectType.wall].Add(wall);
        }
    }

    private void CreatDoor()
    {
        int n = UnityEngine.Random.Range(0, nullPosition.Count);
        // The door is created once under this object and reused for later maps, reset by init each
        // time.
        if (this.door == null)
        {
            this.door = GameObject.Instantiate(Door, transform);
        }
        this.door.GetComponent<door>().init();
        this.door.transform.position = nullPosition[n];
        nullPosition.RemoveAt(n);
    }

    private void CreatProps()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i > nullPosition.Count)
            {
                break;
            }
            int n = UnityEngine.Random.Range(0, nullPosition.Count);
            GameObject props = Objectpool.Instance.Get(ObjectType.props, nullPosition[n]);

            nullPosition.RemoveAt(n);
            if (!poolPre.ContainsKey(ObjectType.props))
            {
                poolPre.Add(ObjectType.props, new List<GameObject>());
            }
            poolPre[ObjectType.props].Add(props);
        }
    }

    private void CreatEnemy()
    {
        // Cut to half the free cells only when it exceeds them; each enemy is reset with init.
        if (EnemyCount > nullPosition.Count)
        {
            EnemyCount = (int)(nullPosition.Count * 0.5);
        }
        for (int i = 0; i < EnemyCount; i++)
        {
            int n = UnityEngine.Random.Range(0, nullPosition.Count);
            GameObject enemy = Objectpool.Instance.Get(ObjectType.Enemy, nullPosition[n]);
            enemy.GetComponent<Enemy>().init();
            nullPosition.RemoveAt(n);
            if (!poolPre.ContainsKey(ObjectType.Enemy))
            {
                poolPre.Add(ObjectType.Enemy, new List<GameObject>());
            }
            poolPre[ObjectType.Enemy].Add(enemy);
        }
    }
}
