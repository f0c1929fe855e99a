/*
 * Destroys its game object after tiem seconds, counted down each frame by the frame delta.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {

    public float tiem = 3;

    private void Update()
    {
        tiem -= Time.deltaTime;
        if (tiem <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
