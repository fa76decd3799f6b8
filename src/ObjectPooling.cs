/*
 * Keeps a list of inactive instances, built from the current theme's prefabs, that callers take,
 * activate and place. Start reads the theme from the ThemeManager and fills the list with one copy
 * of each prefab for that theme. Update watches for a theme change, destroys the idle copies and
 * refills. GetPooledObject hands out a random inactive entry; when none is idle it instantiates a
 * random prefab of the current theme and adds it, so the list grows with demand. Callers hand an
 * object back by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class ObjectPooling : MonoBehaviour
{
    public int pooledAmount;
    public List<GameObject> pooledobjects = new List<GameObject>();

    public ThemeManager tm;
    /// <summary>
    /// Theme the pool was last filled for; Update compares it with tm.currentTheme to detect a
    /// switch.
    /// </summary>
    public int currentTheme;
    /// <summary>
    /// Prefabs for theme 2; springObjects serves theme 1 and every other theme value.
    /// </summary>
    public List<GameObject> candyObjects = new List<GameObject>();
    public List<GameObject> springObjects = new List<GameObject>();
    
    // Start is called before the first frame update
    void Start()
    {
        tm = ThemeManager.FindObjectOfType<ThemeManager>();
        currentTheme = tm.currentTheme;
        pooledobjects = new List<GameObject>();
        FillPool();
    }

    // Update is called once per frame
    void Update()
    {
        if(tm.currentTheme != currentTheme){
            // FillPool reads tm.currentTheme directly, so the refill uses the new theme's prefabs
            // whether or not currentTheme has been updated yet.
            ClearPool();
            currentTheme = tm.currentTheme;
            FillPool();
        }
    }

    /// <summary>
    /// Appends to the existing list rather than replacing it; an empty prefab list leaves the pool
    /// empty until GetPooledObject grows it.
    /// </summary>
    public void FillPool(){
        switch (tm.currentTheme){
            case 1:
                foreach(var pool in springObjects){
                    var newObject = Instantiate(pool);
                    newObject.SetActive(false);
                    pooledobjects.Add(newObject);
                }
                break;
            case 2:
                foreach(var pool in candyObjects){
                    var newObject = Instantiate(pool);
                    newObject.SetActive(false);
                    pooledobjects.Add(newObject);
                }
                break;
            default:
                foreach(var pool in springObjects){
                        var newObject = Instantiate(pool);
                        newObject.SetActive(false);
                        pooledobjects.Add(newObject);
                    }
                    break;
        }
    }

    public GameObject GetRandomObject(){
        GameObject randomObject;
        switch (tm.currentTheme){
            case 1: 
                // Sorting on fresh GUIDs shuffles the list, so FirstOrDefault picks a random
                // prefab; the theme's list must not be empty.
                randomObject = Instantiate(springObjects.OrderBy(x => Guid.NewGuid()).FirstOrDefault());
                break;
            case 2: 
                randomObject = Instantiate(candyObjects.OrderBy(x => Guid.NewGuid()).FirstOrDefault());
                break;
            default: 
                randomObject = Instantiate(springObjects.OrderBy(x => Guid.NewGuid()).FirstOrDefault());
                break;
        }
        
        // Returned inactive so the caller chooses when and where it appears.
        randomObject.SetActive(false);
        return randomObject;
    }

    public GameObject GetPooledObject(){
        if(pooledobjects.Any(x => !x.activeInHierarchy)){
            // The shuffle spreads reuse across idle entries. Example: with three entries and only
            // one inactive, that one is returned whatever the order.
            return pooledobjects.OrderBy(x => Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy);
        }
        else{
            var newobject = GetRandomObject();
            pooledobjects.Add(newobject);
            return newobject;
        }
    }
    public void ClearPool(){
        // Instances not in play are destroyed; those in play are left to finish in the scene.
        foreach(var pooled in pooledobjects.Where(x => !x.activeInHierarchy)){
            Destroy(pooled);
        }
        // Active instances are no longer tracked, so once they are deactivated this pool never
        // reuses them.
        pooledobjects = new List<GameObject>();
    }
}
