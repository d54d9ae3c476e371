// Stand-in for the minimap's marker of an enemy; the minimap itself is not rebuilt.
using UnityEngine;

public class MapMarker : MonoBehaviour { }
