// Stand-in for NGUI's UISlider, not NGUI: the scripts only hold it; the host moves it by message.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
