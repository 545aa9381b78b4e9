// Stand-in for the Unity engine (not Unity's code): the plainest 2D box physics, triggers and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 size = new Vector2(1, 1);

    // boxes that only touch do not overlap
    internal bool Overlaps(Vector2 at, Collider2D other)
    {
        Vector2 o = other.transform.position;
        return Math.Abs(at.x - o.x) < (size.x + other.size.x) / 2 - 0.01f && Math.Abs(at.y - o.y) < (size.y + other.size.y) / 2 - 0.01f;
    }
}

public class Rigidbody2D : Component
{
    internal Vector2? target;

    /// <summary>
    /// This stub has no velocity, gravity or mass: the whole move is applied at the next physics
    /// step, stopped axis by axis by solid colliders.
    /// </summary>
    public void MovePosition(Vector2 position)
    {
        target = position;
    }
}

public struct RaycastHit2D
{
    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
}

public static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    static List<Collider2D> Colliders()
    {
        List<Collider2D> list = new List<Collider2D>();
        foreach (GameObject go in Engine.objects)
        {
            Collider2D c = go.GetComponent<Collider2D>();
            if (c != null && go.activeInHierarchy)
            {
                list.Add(c);
            }
        }
        return list;
    }

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new RaycastHit2D();
        float nearest = distance;
        foreach (Collider2D c in Colliders())
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
            {
                continue;
            }
            // where the ray enters and leaves the box, axis by axis
            float enter = 0, leave = distance;
            Vector2 p = c.transform.position;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { p.x - c.size.x / 2, p.y - c.size.y / 2 }, hi = { p.x + c.size.x / 2, p.y + c.size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) leave = -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            if (enter <= leave && enter <= nearest)
            {
                nearest = enter;
                hit.collider = c;
            }
        }
        return hit;
    }

    internal static void Clear()
    {
        contacts.Clear();
    }

    // bodies move where MovePosition asked, solid ones stopped axis by axis; then the trigger messages
    internal static void Step()
    {
        List<Collider2D> colliders = Colliders();
        foreach (GameObject go in Engine.objects.ToArray())
        {
            Rigidbody2D body = go.GetComponent<Rigidbody2D>();
            if (body == null || body.target == null || !go.activeInHierarchy)
            {
                continue;
            }
            Vector2 to = body.target.Value, at = go.transform.position;
            body.target = null;
            Collider2D self = go.GetComponent<Collider2D>();
            if (self == null || self.isTrigger)
            {
                go.transform.position = to;
                continue;
            }
            Predicate<Vector2> free = p => !colliders.Exists(c => c != self && !c.isTrigger && self.Overlaps(p, c));
            if (free(new Vector2(to.x, at.y)))
            {
                at.x = to.x;
            }
            if (free(new Vector2(at.x, to.y)))
            {
                at.y = to.y;
            }
            go.transform.position = at;
        }
        // This stub sends no OnCollision messages for solid contacts, unlike Unity.
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                // This stub reports trigger contacts between any two colliders even when neither
                // object has a Rigidbody2D, unlike Unity, which needs a Rigidbody2D on at least
                // one of them.
                if ((a.isTrigger || b.isTrigger) && a.Overlaps(a.transform.position, b))
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var pair in contacts)
        {
            if (!now.Contains(pair))
            {
                Send(pair, "OnTriggerExit2D");
            }
        }
        foreach (var pair in now)
        {
            Send(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }
        contacts = now;
    }

    static void Send((Collider2D a, Collider2D b) pair, string message)
    {
        foreach (var (to, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
        {
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (to.gameObject.activeInHierarchy && c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).Call(message, other);
                }
            }
        }
    }
}
