/*
 * On start, rotates this object by 0.25 around x and back, looping, after a brief delay.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{
    void Start ()
    {
        iTween.RotateBy(gameObject,iTween.Hash("x",.25,"easeType","easeInOutBack","loopType","pingPong","delay",.4));
    }
}
