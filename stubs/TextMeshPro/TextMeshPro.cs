// Stand-in for TextMesh Pro's 3D text component (TMPro.TextMeshPro); no text rendering here, it keeps the text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }
}
