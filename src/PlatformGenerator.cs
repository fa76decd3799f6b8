/*
 * Spawns platforms ahead of the player. Whenever the generator's own transform falls behind
 * generationPoint, it moves forward to the centre of a new platform. The platform, scenery, an
 * optional powerup, a spike or jelly, and candy are then taken from pools and placed relative to
 * that position. The x step is half the previous width, a random gap and half the new width. The y
 * step is random and clamped between the starting height and maxHeightPoint. A spike on a platform
 * rules out jelly and candy on it.
 */
using UnityEngine;

public class PlatformGenerator : MonoBehaviour
{
    public GameObject thePlatform;
    public Transform generationPoint;
    public float distanceBetween;
    /// <summary>
    /// Width of the last placed platform; starts as thePlatform's collider width and is replaced
    /// after each spawn.
    /// </summary>
    private float platformWidth;

    public float distanceBetweenMin;
    public float distanceBetweenMax;

    public ObjectPooling objectPool;
    
    /// <summary>
    /// Lower height limit, taken from the generator's y at Start; maxHeight comes from
    /// maxHeightPoint.
    /// </summary>
    private float minHeight;
    public Transform maxHeightPoint;
    private float maxHeight;
    private float heightChange;
    public float maxHeightChange;
    
    //Scenery settings
    public int minSceneryItems;
    public int maxSceneryItems;
    //For candy spawning
    public CandyGenerator cg;
    /// <summary>
    /// Percent chance per platform of candy, compared against an integer from 0 to 99 and skipped
    /// when a spike was placed.
    /// </summary>
    public float randomCoinThreshold;

    public ObjectPooling spikePool;
    public ObjectPooling jellyPool;
    public float randomSpikeThreshold;

    public ObjectPooling powerupPool;
    public float powerupHeight;
    /// <summary>
    /// Compared against an integer from 1 to 100, so a threshold of 50 gives a 49 percent chance.
    /// </summary>
    public float randomPowerupThreshold;
    //Scenery sprites
    public ObjectPooling sceneryPool;
    
    // Start is called before the first frame update
    void Start()
    {
        // BoxCollider2D size is in the collider's local units, so these widths match world units
        // only at a scale of 1.
        platformWidth = thePlatform.GetComponent<BoxCollider2D>().size.x;
        minHeight = transform.position.y;
        maxHeight = maxHeightPoint.position.y;
        cg = CandyGenerator.FindObjectOfType<CandyGenerator>();
    }

    /// <summary>
    /// Returns the half-range of a scenery item's random x offset from the platform centre. Large
    /// platforms give 6, medium 4, small 2. GummyWorm gets one less (5, 3, 1), as do unlisted tags
    /// on large and medium. A platform with any other tag gives 2. Example: a Cupcake on a
    /// MediumPlatform lands between -4 and +4.
    /// </summary>
    float GetSceneryPos(string platformTag, string sceneryTag){
        switch (platformTag)
        {
            case "LargePlatform":
                switch (sceneryTag)
                {
                    case "Waffle":
                        return 6;
                    case "HillCane":
                        return 6;
                    case "Jelly":
                        return 6;
                    case "GummyWorm":
                        return 5;
                    case "CandyCane":
                        return 6;
                    case "Heart":
                        return 6;
                    case "Cupcake":
                        return 6;
                    case "Lollipop":
                        return 6;
                    default:
                        return 5;
                }
            case "MediumPlatform":
                switch (sceneryTag)
                {
                    case "Waffle":
                        return 4;
                    case "HillCane":
                        return 4;
                    case "Jelly":
                        return 4;
                    case "GummyWorm":
                        return 3;
                    case "CandyCane":
                        return 4;
                    case "Heart":
                        return 4;
                    case "Cupcake":
                        return 4;
                    case "Lollipop":
                        return 4;
                    default:
                        return 3;
                }
            case "SmallPlatform":
                switch (sceneryTag)
                {
                    case "Waffle":
                        return 2;
                    case "HillCane":
                        return 2;
                    case "Jelly":
                        return 2;
                    case "GummyWorm":
                        return 1;
                    case "CandyCane":
                        return 2;
                    case "Heart":
                        return 2;
                    case "Cupcake":
                        return 2;
                    case "Lollipop":
                        return 2;
                    default:
                        return 2;
                }
            default:
                return 2;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < generationPoint.position.x)
        {
            distanceBetween = Random.Range(distanceBetweenMin, distanceBetweenMax);

            // Despite its name, heightChange holds the new absolute y: the current y plus a random
            // step bounded by maxHeightChange.
            heightChange = transform.position.y + Random.Range(maxHeightChange, -maxHeightChange);

            // Example: minHeight 0, maxHeight 5, current y 4 and a step of +3 give 7, which is
            // clamped to 5.
            if (heightChange > maxHeight)
            {
                heightChange = maxHeight;
            }
            else if (heightChange < minHeight)
            {
                heightChange = minHeight;
            }
            var platform = objectPool.GetPooledObject();
            var platformSize = platform.GetComponent<BoxCollider2D>();
            // The generator tracks platform centres, so the edge-to-edge gap equals
            // distanceBetween. Example: previous width 6, gap 3, new width 4 moves x by 3 + 3 + 2
            // = 8.
            transform.position = new Vector3(transform.position.x + (platformWidth / 2) + distanceBetween + (platformSize.size.x / 2), heightChange, transform.position.z);

            var powerupSpawned = false;
            if(Random.Range(1, 101) < randomPowerupThreshold){
                var powerup = powerupPool.GetPooledObject();
                // Offset half a gap along x from the new centre, at a height between half and all
                // of powerupHeight.
                powerup.transform.position = transform.position + new Vector3(distanceBetween/2, Random.Range(powerupHeight/2,powerupHeight), 0f);
                powerup.SetActive(true);
                powerupSpawned = true;
            }
            // Both the powerup and the platform use the already advanced generator position.
            platform.transform.position = transform.position;
            platform.transform.rotation = transform.rotation;
            // Kept for the next spawn's spacing.
            platformWidth = platformSize.size.x;
            
            platform.SetActive(true);

            // The integer overload excludes the maximum. Example: min 1, max 4 gives 1 to 3 items.
            int sceneryItems = Random.Range(minSceneryItems,maxSceneryItems);
            for(int i = 0; i < sceneryItems; i++){
                var scenery = sceneryPool.GetPooledObject();

                // The pool picks a random prefab, so the offset depends on whichever tag came
                // back.
                float sceneryPos = GetSceneryPos(platform.gameObject.tag, scenery.gameObject.tag);
                Vector3 sceneryVector;
                // Lollipops sit 1.5 above the platform centre, other scenery 2.
                if(scenery.gameObject.tag == "Lollipop"){
                    sceneryVector = new Vector3(Random.Range(-sceneryPos, sceneryPos), 1.5f, 0f);
                }else{
                    sceneryVector = new Vector3(Random.Range(-sceneryPos, sceneryPos), 2, 0f);
                }
                scenery.transform.position = transform.position + sceneryVector;
                scenery.transform.rotation = transform.rotation;
                scenery.SetActive(true);
            }

            bool spikeSpawned = false;
            // The integer range gives 0 to 99, so randomSpikeThreshold reads directly as a percent
            // chance. Like the jelly's, the spike's offset stays 1 unit inside each half-width edge.
            if(Random.Range(0,100) < randomSpikeThreshold){
                var spike = spikePool.GetPooledObject();
                spikeSpawned = true;
                float platformX = platformSize.size.x;
                // Example: a platform 6 wide gives an offset between -2 and 2.
                float spikePos = Random.Range(-platformX/2 + 1, platformX/2 - 1);
                var spikeVector = new Vector3(spikePos, 1f, 0f);
                spike.transform.position = transform.position + spikeVector;
                spike.transform.rotation = transform.rotation;
                spike.SetActive(true);
            }
            // Jelly has a fixed 30 percent chance and only appears when no spike was placed.
            if(Random.Range(0,100) < 30 && !spikeSpawned){
                var jelly = jellyPool.GetPooledObject();
                float platformX = platformSize.size.x;
                float jellyPos = Random.Range(-platformX/2 + 1, platformX/2 - 1);
                var jellyVector = new Vector3(jellyPos, 1.8f, 0f);
                jelly.transform.position = transform.position + jellyVector;
                jelly.transform.rotation = transform.rotation;
                jelly.SetActive(true);
            }
            
            if(Random.Range(0,100) < randomCoinThreshold && !spikeSpawned){
                // Candy is requested 4 units above the new platform's centre.
                cg.SpawnCandy(new Vector3(transform.position.x, transform.position.y + 4, transform.position.z));
            }
        }
    }
}
