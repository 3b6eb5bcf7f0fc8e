/*
 * Spins this object about its z axis by speed degrees per second while canRotate is true.
 */
using UnityEngine;


public class JustRotate : MonoBehaviour
{
    public bool canRotate = true;
    public float speed = 10;
    void Update()
    {
        if (canRotate) transform.Rotate(speed * Vector3.forward * Time.deltaTime);
    }
}
