/*
 * Places a row of three pooled coins: one at the given point and one each at distanceBetweenCoins
 * to its left and right. It may also drop a single bubble from a second pool on one of them. Start
 * gathers the inspector candy weights into candyWeights in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
public class CoinGenerator : MonoBehaviour
{
    public ObjectPooling coinPool;
    public float distanceBetweenCoins;

    public ObjectPooling bubblePool;
    public float bubbleChance;
    public bool hasSpawnedBubble = false;

    public float jellyBeanWeight;
    public float mintWeight;
    public float jellyWeight;
    public float gumballWeight;
    public float bigJellyWeight;
    public float LollipopWeight;
    public float WrappedCandyWeight;
    public float ShinyWrappedCandyWeight;

    public List<float> candyWeights = new List<float>();

    void Start()
    {
        candyWeights = new List<float>{
            jellyBeanWeight,
            mintWeight,
            jellyWeight,
            gumballWeight,
            bigJellyWeight,
            LollipopWeight,
            WrappedCandyWeight,
            ShinyWrappedCandyWeight
        };
    }

    public void SpawnCoins(Vector3 posToSpawn)
    {
        // Resetting the flag here limits each call to at most one bubble, since the coins roll in
        // turn until one succeeds.
        hasSpawnedBubble = false;
        GameObject coin = coinPool.GetPooledObject();
        coin.transform.position = posToSpawn;
        coin.SetActive(true);
        TrySpawnBubble(coin.transform.position);

        GameObject lCoin = coinPool.GetPooledObject();
        lCoin.transform.position = new Vector3(posToSpawn.x - distanceBetweenCoins, posToSpawn.y, posToSpawn.z);
        lCoin.SetActive(true);
        TrySpawnBubble(lCoin.transform.position);

        GameObject rCoin = coinPool.GetPooledObject();
        rCoin.transform.position = new Vector3(posToSpawn.x + distanceBetweenCoins, posToSpawn.y, posToSpawn.z);
        rCoin.SetActive(true);
        TrySpawnBubble(rCoin.transform.position);
    }

    public void TrySpawnBubble(Vector3 pos)
    {
        // Random.Range(0, 100) gives 0 to 99, and a bubble needs a roll above bubbleChance. A
        // bubbleChance of 90 succeeds only on 91 to 99, nine chances in a hundred per try.
        if(Random.Range(0, 100) > bubbleChance && hasSpawnedBubble == false)
        {
            GameObject bubble = bubblePool.GetPooledObject();
            bubble.transform.position = pos;
            bubble.SetActive(true);
            hasSpawnedBubble = true;
        }
    }
}
