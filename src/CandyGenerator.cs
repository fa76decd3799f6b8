/*
 * Keeps one object pool per candy kind and hands out candies for the level. Start copies the seven
 * weights into candyWeights and fills each pool with one inactive clone per prefab. SpawnCandy
 * asks GetWeightedCandy for three candies. GetWeightedCandy rolls a kind by weight and calls the
 * matching GetRandom method, which reuses an inactive pooled object or grows the pool. The order
 * jelly bean, mint, gumball, big jelly, lollipop, wrapped, shiny wrapped is shared by
 * candyWeights, the switch in GetWeightedCandy and candyPools, so the three must change together.
 * A candy goes back to its pool by being deactivated, which DisableAllPools does for every active
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CandyGenerator : MonoBehaviour
{
    public List<GameObject> jellyBeans = new List<GameObject>();
    public List<GameObject> Gumballs = new List<GameObject>();
    public List<GameObject> Mints = new List<GameObject>();
    public List<GameObject> BigJellies = new List<GameObject>();
    public List<GameObject> Lollipops = new List<GameObject>();
    public List<GameObject> WrappedCandies = new List<GameObject>();
    public List<GameObject> ShinyWrappedCandies = new List<GameObject>();

    /// <summary>
    /// Runtime clones of the prefab lists above; an entry counts as free while it is inactive in
    /// the hierarchy.
    /// </summary>
    public List<GameObject> pooledJellyBeans = new List<GameObject>();
    public List<GameObject> pooledGumballs = new List<GameObject>();
    public List<GameObject> pooledMints = new List<GameObject>();
    public List<GameObject> pooledBigJellies = new List<GameObject>();
    public List<GameObject> pooledLollipops = new List<GameObject>();
    public List<GameObject> pooledWrappedCandies = new List<GameObject>();
    public List<GameObject> pooledShinyWrappedCandies = new List<GameObject>();

    /// <summary>
    /// Filled once in Start from the weight fields, so changing a weight field after Start does not
    /// change the draw.
    /// </summary>
    public List<float> candyWeights = new List<float>();
    public List<List<GameObject>> candyPools = new List<List<GameObject>>();
    public float jellyBeanWeight;
    public float mintWeight;
    public float gumballWeight;
    public float bigJellyWeight;
    public float LollipopWeight;
    public float WrappedCandyWeight;
    public float ShinyWrappedCandyWeight;
    public ThemeManager tm;
    public int currentTheme;

    public PowerupManager pm;

    /// <summary>
    /// Horizontal offset of the left and right candy from the centre one in SpawnCandy.
    /// </summary>
    public float distanceBetweenCandy;

    public ObjectPooling bubblePool;
    /// <summary>
    /// Compared against an integer from 1 to 100 in TrySpawnBubble.
    /// </summary>
    public float bubbleChance;
    /// <summary>
    /// Reset at the start of each SpawnCandy, so at most one bubble appears per call.
    /// </summary>
    public bool hasSpawnedBubble;

    void Start()
    {
        tm = FindObjectOfType<ThemeManager>();
        pm = FindObjectOfType<PowerupManager>();
        currentTheme = tm.currentTheme;
        candyWeights = new List<float> {jellyBeanWeight,mintWeight, gumballWeight, bigJellyWeight, LollipopWeight, WrappedCandyWeight, ShinyWrappedCandyWeight };
        
        // Fresh lists drop any entries set in the Inspector before FillPool adds the clones.
        pooledJellyBeans = new List<GameObject>();
        pooledGumballs = new List<GameObject>();
        pooledMints = new List<GameObject>();
        pooledBigJellies = new List<GameObject>();
        pooledLollipops = new List<GameObject>();
        pooledWrappedCandies = new List<GameObject>();
        pooledShinyWrappedCandies = new List<GameObject>();

        FillPool();        
    }

    public void DisableAllPools()
    {
        // Rebuilt on each call, in the same order as candyWeights, so it refers to the current
        // pool lists.
        candyPools = new List<List<GameObject>>
        {
            pooledJellyBeans,
            pooledMints,
            pooledGumballs,
            pooledBigJellies,
            pooledLollipops,
            pooledWrappedCandies,
            pooledShinyWrappedCandies
        };
        foreach (var col in candyPools)
        {
            // Deactivating returns a candy to its pool, because the GetRandom methods only hand
            // out inactive objects.
            foreach (var item in col.Where(x => x.activeInHierarchy))
            {
                item.SetActive(false);
            }
        }
    }

    private void Update()
    {
    }

    public GameObject GetWeightedCandy()
    {
        // Picks a kind by running total. With weights 5, 3, 2 and the rest 0, the sum is 10. A
        // roll of 6.5 passes jelly bean at 5 and stops at mint once the total reaches 8, giving
        // index 1. A zero weight is never chosen, because the total does not grow at that index.
        float sum = candyWeights.Sum(x => x);
        float randWeight = Random.Range(0, sum);
        float weightSumSoFar = 0;
        int candyIndex = 0;

        foreach (var candyWeight in candyWeights)
        {
            weightSumSoFar += candyWeight;
            if (weightSumSoFar > randWeight)
            {
                switch (candyIndex)
                {
                    case 0:
                        return GetRandomJellyBean();                        
                    case 1:
                        return GetRandomMint();                        
                    case 2:
                        return GetRandomGumball();                        
                    case 3:
                        return GetRandomBigJelly();                        
                    case 4:
                        return GetRandomLollipop();                        
                    case 5:
                        return GetRandomWrappedCandy();                        
                    case 6:
                        return GetRandomShinyWrappedCandy();                        
                    default:
                        return GetRandomJellyBean();                        
                }
            }
            candyIndex++;
        }

        // Reached when the roll equals the sum, since float Random.Range can return its maximum,
        // or when every weight is 0, since 0 > 0 fails.
        return GetRandomJellyBean();
    }

    /// <summary>
    /// Places a row of three candies at x, x minus distanceBetweenCandy and x plus
    /// distanceBetweenCandy, all at the same y and z.
    /// </summary>
    public void SpawnCandy(Vector3 posToSpawn)
    {
        hasSpawnedBubble = false;

        GameObject tempCandy;

        tempCandy = GetWeightedCandy();
        tempCandy.transform.position = posToSpawn;
        // Activating marks the object as taken, so the next GetWeightedCandy call cannot return it
        // again.
        tempCandy.SetActive(true);
        // Bubbles are rolled only while the player has none, and each of the three candies gets
        // its own roll.
        if (!pm.im.hasBubble)
            TrySpawnBubble(tempCandy.transform.position);
        tempCandy = GetWeightedCandy();
        tempCandy.transform.position = new Vector3(posToSpawn.x - distanceBetweenCandy, posToSpawn.y, posToSpawn.z);
        tempCandy.SetActive(true);
        if (!pm.im.hasBubble)
            TrySpawnBubble(tempCandy.transform.position);

        tempCandy = GetWeightedCandy();
        tempCandy.transform.position = new Vector3(posToSpawn.x + distanceBetweenCandy, posToSpawn.y, posToSpawn.z);
        tempCandy.SetActive(true);
        if (!pm.im.hasBubble)
            TrySpawnBubble(tempCandy.transform.position);
    }

    public void TrySpawnBubble(Vector3 pos)
    {
        // Integer Random.Range excludes its maximum, so the roll is 1 to 100. With bubbleChance
        // 10, rolls 1 to 9 succeed, a 9 percent chance per try.
        int randomNumber = Random.Range(1, 101);
        if ((randomNumber < bubbleChance)&&(hasSpawnedBubble==false))
        {
            GameObject temp = bubblePool.GetPooledObject();
            temp.transform.position = pos;
            temp.SetActive(true);
            hasSpawnedBubble = true;
        }
    }

    /// <summary>
    /// Creates one inactive clone of every prefab in each list. The GetRandom methods add more
    /// clones when a pool has no free entry.
    /// </summary>
    public void FillPool()
    {
        //jelly bean pool
        GameObject tempCandy;
        foreach(GameObject item in jellyBeans)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledJellyBeans.Add(tempCandy);
        }
        // gumball pool
        foreach (GameObject item in Gumballs)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledGumballs.Add(tempCandy);
        }
        // mint pool
        foreach (GameObject item in Mints)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledMints.Add(tempCandy);
        }
        // bigJelly pool
        foreach (GameObject item in BigJellies)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledBigJellies.Add(tempCandy);
        }
        // lollipop pool
        foreach (GameObject item in Lollipops)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledLollipops.Add(tempCandy);
        }
        // wrapped candy pool
        foreach (GameObject item in WrappedCandies)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledWrappedCandies.Add(tempCandy);
        }
        // shiny wrapped candy pool
        foreach (GameObject item in ShinyWrappedCandies)
        {
            tempCandy = Instantiate(item);
            tempCandy.SetActive(false);
            pooledShinyWrappedCandies.Add(tempCandy);
        }
    }

    /// <summary>
    /// Shuffles the pool by sorting on fresh GUIDs, then takes the first inactive entry, so any
    /// free jelly bean is equally likely. When all are active, it clones a random prefab from
    /// jellyBeans, adds the clone to the pool and returns it inactive for the caller to activate.
    /// In that case jellyBeans must not be empty, or FirstOrDefault yields null for Instantiate.
    /// </summary>
    public GameObject GetRandomJellyBean()
    {
        if (pooledJellyBeans.Any(x => !x.activeInHierarchy))
        {
            return pooledJellyBeans.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(jellyBeans.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledJellyBeans.Add(tempCandy);
        return tempCandy;

    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for gumballs.
    /// </summary>
    public GameObject GetRandomGumball()
    {
        if (pooledGumballs.Any(x => !x.activeInHierarchy))
        {
            return pooledGumballs.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(Gumballs.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledGumballs.Add(tempCandy);
        return tempCandy;
    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for mints.
    /// </summary>
    public GameObject GetRandomMint()
    {
        if (pooledMints.Any(x => !x.activeInHierarchy))
        {
            return pooledMints.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(Mints.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledMints.Add(tempCandy);
        return tempCandy;
    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for big jellies.
    /// </summary>
    public GameObject GetRandomBigJelly()
    {
        if (pooledBigJellies.Any(x => !x.activeInHierarchy))
        {
            return pooledBigJellies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(BigJellies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledBigJellies.Add(tempCandy);
        return tempCandy;
    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for lollipops.
    /// </summary>
    public GameObject GetRandomLollipop()
    {
        if (pooledLollipops.Any(x => !x.activeInHierarchy))
        {
            return pooledLollipops.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(Lollipops.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledLollipops.Add(tempCandy);
        return tempCandy;
    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for wrapped candies.
    /// </summary>
    public GameObject GetRandomWrappedCandy()
    {
        if (pooledWrappedCandies.Any(x => !x.activeInHierarchy))
        {
            return pooledWrappedCandies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(WrappedCandies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledWrappedCandies.Add(tempCandy);
        return tempCandy;
    }
    /// <summary>
    /// Same reuse-or-grow pattern as GetRandomJellyBean, for shiny wrapped candies.
    /// </summary>
    public GameObject GetRandomShinyWrappedCandy()
    {
        if (pooledShinyWrappedCandies.Any(x => !x.activeInHierarchy))
        {
            return pooledShinyWrappedCandies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault(x => !x.activeInHierarchy); ;
        }
        GameObject tempCandy = Instantiate(ShinyWrappedCandies.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault());
        tempCandy.SetActive(false);
        pooledShinyWrappedCandies.Add(tempCandy);
        return tempCandy;
    }

    public void ClearPools()
    {
    }
}
