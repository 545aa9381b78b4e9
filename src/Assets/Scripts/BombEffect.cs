/*
 * Returns this bomb effect object to the pool, deactivating it.
 */
using UnityEngine;
public class BombEffect : MonoBehaviour
{
    private void overEffect()
    {
        Objectpool.Instance.Add(ObjectType.BombEffect, gameObject);
    }


}
