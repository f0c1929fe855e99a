/*
 * Spawns fish copies inside a UI panel. Start caches the Panel/Fish container and its Item child
 * as the template, then calls CreateFish every second from time zero. Each spawned clone is placed
 * at a random local position and gets a DestroyObject component.
 */
using UnityEngine;
using FenraTo.UI;
using DG.Tweening;

public class Fish : MonoBehaviour
{
    private GameObject fishPrefab;
    private Transform fishParent;

    // Use this for initialization
    void Start()
    {

        fishParent = transform.Find("Panel/Fish");
        fishPrefab = transform.Find("Panel/Fish/Item").gameObject;

        InvokeRepeating("CreateFish", 0f, 1f);
    }

    private void CreateFish()
    {
        // The integer overload of Random.Range excludes its max, so ran is 0 or 1 and about half
        // of the ticks spawn a fish.
        int ran = Random.Range(0, 2);

        if (ran == 1)
        {
            GameObject goItem = GameObject.Instantiate(fishPrefab, fishParent);
            int Y = Random.Range(-130, -610);
            int X = Random.Range(-320, 320);
            goItem.SetActive(true);
            // Scale and rotation are reset explicitly so each clone starts upright at unit size
            // inside the container.
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localEulerAngles = Vector3.zero;
            goItem.transform.localPosition = new Vector3(X, Y, 0);
            goItem.AddComponent<DestroyObject>();


        }

    }

}
