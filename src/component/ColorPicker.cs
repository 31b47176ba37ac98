using UnityEngine;

namespace component
{
    /// <summary>
    /// The text color a tab shows while selected.
    /// </summary>
    public class ColorPicker : MonoBehaviour
    {
        public Color color;
    }
}
