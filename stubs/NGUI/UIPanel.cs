// Stand-in for the NGUI UI plug-in's panel and root (UIPanel, UIRoot): not NGUI, plain markers of
// the UI hierarchy (widgets find their panel; the game finds the root).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}
