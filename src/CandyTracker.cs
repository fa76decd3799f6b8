/*
 * Displays the player's candy tallies from the GameManager as a row of counters, one per candy
 * kind. Each counter is made of a container object, an "x"-prefixed count label and an icon image.
 * HideAllCandies hides every counter, and a counter appears the first time its own Update method
 * runs. That method also refreshes its label from gm and sets its icon to the given sprite.
 * updateAllCandyCounts rewrites every label at once without changing which counters are visible or
 * what icons they show.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandyTracker : MonoBehaviour
{
    /// <summary>
    /// Container objects that are switched on and off to show or hide each candy's counter; the
    /// three groups of fields below line up by candy kind.
    /// </summary>
    public GameObject JellyBeanCounter;
    public GameObject MintCounter;
    public GameObject JellyCounter;
    public GameObject GumballCounter;
    public GameObject BigJellyCounter;
    public GameObject LollipopCounter;
    public GameObject WrappedCandyCounter;
    public GameObject ShinyWrappedCandyCounter;

    public Text JellyBeanCount;
    public Text MintCount;
    public Text JellyCount;
    public Text GumballCount;
    public Text BigJellyCount;
    public Text LollipopCount;
    public Text WrappedCandyCount;
    public Text ShinyWrappedCandyCount;

    public Image JellyBeanImage;
    public Image MintImage;
    public Image JellyImage;
    public Image GumballImage;
    public Image BigJellyImage;
    public Image LollipopImage;
    public Image WrappedCandyImage;
    public Image ShinyWrappedCandyImage;

    /// <summary>
    /// Source of every count shown here; it must be assigned before any refresh method runs,
    /// because each one reads it directly.
    /// </summary>
    public GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Deactivates all eight containers; their labels and icons keep their old values until the
    /// next refresh.
    /// </summary>
    public void HideAllCandies()
    {
        JellyBeanCounter.SetActive(false);
        MintCounter.SetActive(false);
        JellyCounter.SetActive(false);
        GumballCounter.SetActive(false);
        BigJellyCounter.SetActive(false);
        LollipopCounter.SetActive(false);
        WrappedCandyCounter.SetActive(false);
        ShinyWrappedCandyCounter.SetActive(false);
    }

    /// <summary>
    /// Only label text is refreshed, so hidden counters stay hidden even though their labels
    /// change.
    /// </summary>
    public void updateAllCandyCounts()
    {
        // Format "f0" writes no decimals, so a count of 12 shows as "x12".
        JellyBeanCount.text = "x" + gm.beanCount.ToString("f0");
        MintCount.text = "x" + gm.mintCount.ToString("f0");
        JellyCount.text = "x" + gm.jelliesCount.ToString("f0");
        GumballCount.text = "x" + gm.gumballCount.ToString("f0");
        BigJellyCount.text = "x" + gm.bigJellyCount.ToString("f0");
        LollipopCount.text = "x" + gm.lollipopsCount.ToString("f0");
        WrappedCandyCount.text = "x" + gm.wrappedCandiesCount.ToString("f0");
        ShinyWrappedCandyCount.text = "x" + gm.shinyWrappedCandiesCount.ToString("f0");
    }

    public void UpdateJellyBeanCount(Sprite sprite)
    {
        // The activeSelf check leaves an already visible counter alone on repeat calls; the same
        // pattern repeats in each per-candy method below.
        if(!JellyBeanCounter.activeSelf)
        {
            JellyBeanCounter.SetActive(true);
        }
        JellyBeanCount.text = "x" + gm.beanCount.ToString("f0");
        // The icon is replaced on every call, so the caller decides which sprite stands for this
        // candy.
        JellyBeanImage.sprite = sprite;
    }

    public void UpdateMintCount(Sprite sprite)
    {
        if(!MintCounter.activeSelf)
        {
            MintCounter.SetActive(true);
        }
        MintCount.text = "x" + gm.mintCount.ToString("f0");
        MintImage.sprite = sprite;
    }
    
    public void UpdateJellyCount(Sprite sprite)
    {
        if(!JellyCounter.activeSelf)
        {
            JellyCounter.SetActive(true);
        }
        JellyCount.text = "x" + gm.jelliesCount.ToString("f0");
        JellyImage.sprite = sprite;
    }
    
    public void UpdateGumballCount(Sprite sprite)
    {
        if(!GumballCounter.activeSelf)
        {
            GumballCounter.SetActive(true);
        }
        GumballCount.text = "x" + gm.gumballCount.ToString("f0");
        GumballImage.sprite = sprite;
    }
    
    public void UpdateBigJellyCount(Sprite sprite)
    {
        if(!BigJellyCounter.activeSelf)
        {
            BigJellyCounter.SetActive(true);
        }
        BigJellyCount.text = "x" + gm.bigJellyCount.ToString("f0");
        BigJellyImage.sprite = sprite;
    }
    
    public void UpdateLollipopCount(Sprite sprite)
    {
        if(!LollipopCounter.activeSelf)
        {
            LollipopCounter.SetActive(true);
        }
        LollipopCount.text = "x" + gm.lollipopsCount.ToString("f0");
        LollipopImage.sprite = sprite;
    }
    
    public void UpdateWCCount(Sprite sprite)
    {
        if(!WrappedCandyCounter.activeSelf)
        {
            WrappedCandyCounter.SetActive(true);
        }
        WrappedCandyCount.text = "x" + gm.wrappedCandiesCount.ToString("f0");
        WrappedCandyImage.sprite = sprite;
    }
    
    public void UpdateSWCCount(Sprite sprite)
    {
        if(!ShinyWrappedCandyCounter.activeSelf)
        {
            ShinyWrappedCandyCounter.SetActive(true);
        }
        ShinyWrappedCandyCount.text = "x" + gm.shinyWrappedCandiesCount.ToString("f0");
        ShinyWrappedCandyImage.sprite = sprite;
    }
}
