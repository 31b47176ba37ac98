/*
 * Destroys its own GameObject delay seconds after Start through Invoke, then runs sucideCall if
 * one is set.
 */
using System;
using UnityEngine;

namespace component
{
    public class DelaySuicide : MonoBehaviour
    {
        public float delay;
        public Action sucideCall;

        // Use this for initialization
        void Start()
        {
            Invoke("Sucide", delay);
        }

        void Sucide()
        {
            Destroy(gameObject);
            if (sucideCall != null)
            {
                sucideCall();
            }
        }
    }
}
