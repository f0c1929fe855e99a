/*
 * A MonoBehaviour component with no fields or methods, so attaching it to an object changes
 * nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class TweenAlpha : MonoBehaviour
    {
        


    }
}
