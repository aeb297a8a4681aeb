// Stand-in for the HighlightingSystem's HighlighterOccluder (outline rendering, a renderer): a marker
// component saying that its object hides outlines behind it; nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class HighlighterOccluder : MonoBehaviour
    {
    }
}
