/*
 * At start, passes each listed instance ID to the assigned CombinedMeshModification's
 * RemoveFromCombined, one call per entry in list order.
 */
using LunarCatsStudio.SuperCombiner;
using System.Collections.Generic;
using UnityEngine;

public class RemoveMeshFromCombined : MonoBehaviour
{
    public CombinedMeshModification meshModifier;

    public List<int> instanceID = new List<int>(); 

    // Start is called before the first frame update
    void Start()
    {
        foreach (int i in instanceID)
        {
            meshModifier.RemoveFromCombined(i);
        }
        
    }
    
}
