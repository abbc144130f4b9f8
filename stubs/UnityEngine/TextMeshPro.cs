// Stand-in for TextMeshPro (TMPro): a text component whose text is only held, not drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
