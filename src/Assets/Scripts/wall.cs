/*
 * A destructible wall that returns itself to the pool when a bomb effect touches it.
 */
using UnityEngine;

public class wall : MonoBehaviour
{
  
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("BombEffect"))
        {
            Objectpool.Instance.Add(ObjectType.wall, gameObject);

        }
    }
}
