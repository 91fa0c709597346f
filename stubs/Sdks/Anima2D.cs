// Stands in for the Anima2D plug-in's SpriteMeshInstance (a skinned sprite): only its tint.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
