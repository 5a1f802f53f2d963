// Stand-in for Cartoon FX's CFX_SpawnSystem: pools copies of an effect prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>A free (inactive) copy of the prefab, a new one when none is free; activated if asked.</summary>
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        if (!pools.TryGetValue(sourceObj, out var pool)) pools[sourceObj] = pool = new List<GameObject>();
        pool.RemoveAll(g => g.destroyed);
        var copy = pool.FirstOrDefault(g => !g.activeSelf);
        if (copy == null)
        {
            copy = (GameObject)Instantiate(sourceObj);
            copy.SetActive(false);
            pool.Add(copy);
        }
        if (activateObject) copy.SetActive(true);
        return copy;
    }
}
