// Stand-ins for packages that can't be had: ControlFreak2's touch input (reads the host's button
// state), a small SuperCombiner mesh list, and the FPS kit's Spawner and RadarSystem.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetButtonUp(string buttonName) => Input.GetButtonUp(buttonName);
    }
}

namespace LunarCatsStudio.SuperCombiner
{
    /// <summary>Keeps the instance IDs of the meshes that it combined.</summary>
    public class CombinedMeshModification : MonoBehaviour
    {
        public List<int> combinedInstanceIDs = new List<int>();

        public void RemoveFromCombined(int instanceID)
        {
            if (combinedInstanceIDs.Remove(instanceID)) print("removed mesh " + instanceID + " from the combined mesh");
        }
    }
}

/// <summary>Keeps up to MaxSpwawn live copies of Enemy at its place, and replaces a destroyed one.</summary>
public class Spawner : MonoBehaviour
{
    public GameObject Enemy;
    public int MaxSpwawn = 1;
    readonly List<GameObject> live = new List<GameObject>();

    void Update()
    {
        live.RemoveAll(e => e == null);
        while (live.Count < MaxSpwawn)
        {
            GameObject e = Instantiate(Enemy, transform.position, transform.rotation);
            e.SetActive(true);
            live.Add(e);
        }
    }
}

/// <summary>The FPS kit's minimap renderer; a plain behaviour here.</summary>
public class RadarSystem : MonoBehaviour { }
