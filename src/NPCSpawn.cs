using UnityEngine;

// The NPC spawner; Player enables it and resets stage_change when a run starts.
public class NPCSpawn : MonoBehaviour
{
    public int stage_change;
}
