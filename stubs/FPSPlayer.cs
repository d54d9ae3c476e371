// Stand-in for the FPS kit's player: only its hit points, which the host takes away.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}
