/*
 * Holds two string constants, data and data1.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace managers.constant
{
    public class PathData
    {
        public const string playGame = "data";
        public const string playGame1 = "data1";
    }
}
