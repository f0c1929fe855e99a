/*
 * Counts time down by the frame delta each frame and destroys its own game object once it reaches
 * zero or below.
 */
using UnityEngine;

public class CountdownDestroyObject : MonoBehaviour {

    //倒计时结束销毁物体
    public float time = 1;

    private void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
