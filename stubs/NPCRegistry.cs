// Stand-in for the FPS kit's registry of enemies: the live ones; an enemy leaves it when it dies.
using System.Collections.Generic;
using UnityEngine;

public class NPCRegistry : MonoBehaviour
{
    public List<GameObject> Npcs = new List<GameObject>();
}
