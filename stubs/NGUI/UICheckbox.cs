// Stand-in for NGUI's UICheckbox, not NGUI: whether it is ticked; the host ticks it as a tap would.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}
