/*
 * Sine ease-in-out: as t goes from 0 to d, the value moves from b to b+c, passing b+c/2 at d/2.
 */
using System;
using UnityEngine;

namespace framework.utils
{
    public class Equations
    {
        public Equations()
        {
        }


        public static float easeInOutSine(float t, float b, float c, float d)
        {
            return (float)(-c / 2 * (Math.Cos(Math.PI * t / d) - 1) + b);
        }
    }
}
