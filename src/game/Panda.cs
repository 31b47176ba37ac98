/*
 * Unity component, marked serializable, whose only data is a public tips string.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    [Serializable]
    public class Panda : MonoBehaviour
    {
        public string tips;
    }
}
