/*
 * Keeps reusable inactive copies of the large and small firework prefabs, picked by the tag passed
 * as color. Start fills each pool with one copy per prefab. The GetPooled methods return an
 * inactive copy with that tag. If none is free, they copy the first matching prefab and add it, so
 * a pool grows when every copy of a color is busy. Returned objects are inactive, and the caller
 * activates them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FireworkManager : MonoBehaviour
{
    public List<GameObject> LargeFireworks = new List<GameObject>();
    public List<GameObject> SmallFireworks = new List<GameObject>();

    public List<GameObject> PooledLargeFireworks = new List<GameObject>();
    public List<GameObject> PooledSmallFireworks = new List<GameObject>();
    void Start() {
        PooledSmallFireworks = new List<GameObject>();
        PooledLargeFireworks = new List<GameObject>();
        FillPool();
    }    
    
    void Update() {
        
    }

    public GameObject GetLargeFirework(string color) {
        // FirstOrDefault picks the first prefab whose tag matches, so with duplicate tags only the
        // earliest prefab in the list is ever copied.
        GameObject firework = Instantiate(LargeFireworks.FirstOrDefault(x => x.gameObject.tag == color));
        firework.SetActive(false);
        return firework;
    }

    public GameObject GetSmallFirework(string color) {
        GameObject firework = Instantiate(SmallFireworks.FirstOrDefault(x => x.gameObject.tag == color));
        firework.SetActive(false);
        return firework;
    }

    public GameObject GetPooledLargeFirework(string color) {
        // A copy counts as free while it is not active in the hierarchy.
        if(PooledLargeFireworks.Where(x => x.gameObject.tag == color).Any(x => !x.activeInHierarchy))
        {
            return PooledLargeFireworks.Where(x => x.gameObject.tag == color).FirstOrDefault(x => !x.activeInHierarchy);
        }
        else {
            GameObject firework = GetLargeFirework(color);
            PooledLargeFireworks.Add(firework);
            return firework;
        }

    }

    public GameObject GetPooledSmallFirework(string color) {
        if(PooledSmallFireworks.Where(x => x.gameObject.tag == color).Any(x => !x.activeInHierarchy))
        {
            return PooledSmallFireworks.Where(x => x.gameObject.tag == color).FirstOrDefault(x => !x.activeInHierarchy);
        }
        else {
            GameObject firework = GetSmallFirework(color);
            PooledSmallFireworks.Add(firework);
            return firework;
        }

    }

    public void ClearPool() {
        // Only the lists are replaced; the instances already created stay in the scene, and later
        // requests build new ones.
        PooledSmallFireworks = new List<GameObject>();
        PooledLargeFireworks = new List<GameObject>();
    }

    public void FillPool() {
        foreach(var LargeFirework in LargeFireworks){
            var g = Instantiate(LargeFirework);
            g.SetActive(false);
            PooledLargeFireworks.Add(g);
        }

        foreach(var SmallFirework in SmallFireworks){
            var g = Instantiate(SmallFirework);
            g.SetActive(false);
            PooledSmallFireworks.Add(g);
        }
    }
}
