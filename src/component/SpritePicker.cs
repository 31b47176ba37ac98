using UnityEngine;

namespace component
{
    /// <summary>
    /// The sprite a tab shows while selected.
    /// </summary>
    public class SpritePicker : MonoBehaviour
    {
        public Sprite sprite;
    }
}
