// Stands in for NGUI's UIButtonScale: a button's press effect, of which only the switch is kept.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
