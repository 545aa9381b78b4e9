/*
 * Each frame moves the camera a fifth of the way toward the target, then clamps it to ±(X−6)
 * horizontally and ±(Y−2) vertically; init must run before Update.
 */
using UnityEngine;

public class Camerafollow : MonoBehaviour
{
    private Transform player;

    int X = 0;
    int Y = 0;

    public void init(Transform target,int x,int y)
    {
        player = target;
        X = x;
        Y = y;
    }

    private void Update()
    {
        float x = Mathf.Lerp(transform.position.x, player.position.x, 0.2f);
        float y = Mathf.Lerp(transform.position.y, player.position.y, 0.2f);
        x= Mathf.Clamp(x, -(X - 6), X - 6 );

        y = Mathf.Clamp(y, -(Y - 2), Y - 2);

        transform.position = new Vector3(x, y, transform.position.z);
    }

   
}
