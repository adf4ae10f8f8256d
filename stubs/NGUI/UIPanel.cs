// Stand-in for NGUI's UIPanel, not NGUI: it only marks the object as a panel.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
