/*
 * Recolours the sky, cloud, grass and ground sprites and swaps the starting-platform sprite for
 * one of two themes: 1 is Spring and 2 is Candy. Start applies defaultTheme. Update polls two
 * flags that can be ticked at runtime, and each flag is reset as its theme is applied.
 * currentTheme records the last theme applied.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
    public Color furryColor;
    public Color SpringSkyColor;
    public Color SpringCloudColor;
    public Color SpringGrassColor;
    public Color SpringGroundColor;

    public Color CandySkyColor;
    public Color CandyCloudColor;
    public Color CandyGrassColor;
    public Color CandyGroundColor;

    public SpriteRenderer[] sky;
    public SpriteRenderer[] Clouds;
    public SpriteRenderer[] grass;
    public SpriteRenderer[] ground;

    public GameObject[] startingPlatforms;

    public Sprite SpringPlatform;
    public Sprite CandyPlatform;

    public int currentTheme;
    public int defaultTheme;

    public bool setCandyTheme;
    public bool setSpringTheme;
    // Start is called before the first frame update
    void Start()
    {
        ChangeTheme(defaultTheme);
    }

    // Update is called once per frame
    void Update()
    {
        if(setCandyTheme == true)
        {
            SetCandyTheme();
        }

        // If both flags are set in one frame, Candy is applied first and then Spring, so Spring
        // wins.
        if (setSpringTheme == true)
        {
            SetSpringTheme();
        }
    }

    public void SetCandyTheme()
    {
        setCandyTheme = false;
        currentTheme = 2;
        SetSpriteColor(sky, CandySkyColor);
        SetSpriteColor(Clouds, CandyCloudColor);
        SetSpriteColor(grass, CandyGrassColor);
        SetSpriteColor(ground, CandyGroundColor);
        // Each starting platform must carry a SpriteRenderer, because SetSprite writes to every
        // element of the converted array.
        SetSprite(System.Array.ConvertAll(startingPlatforms, p => p.GetComponent<SpriteRenderer>()), CandyPlatform);
    }

    public void SetSpringTheme()
    {
        setSpringTheme = false;
        currentTheme = 1;
        SetSpriteColor(sky, SpringSkyColor);
        SetSpriteColor(Clouds, SpringCloudColor);
        SetSpriteColor(grass, SpringGrassColor);
        SetSpriteColor(ground, SpringGroundColor);
        SetSprite(System.Array.ConvertAll(startingPlatforms, p => p.GetComponent<SpriteRenderer>()), SpringPlatform);
    }

    public void ChangeTheme(int themeNum)
    {
        // Any number other than 1 or 2 changes nothing, including currentTheme.
        switch (themeNum)
        {
            case 1:
                SetSpringTheme();
                break;

            case 2:
                SetCandyTheme();
                break;
        }
    }



    /// <summary>
    /// Every element is written to, so the arrays must be non-null and hold no null entries.
    /// </summary>
    public void SetSpriteColor(SpriteRenderer[] sprites, Color color)
    {
        foreach (SpriteRenderer s in sprites)
        {
            s.color = color;
        }
    }

    public void SetSprite(SpriteRenderer[] sprites, Sprite newSprite)
    {
        foreach (SpriteRenderer s in sprites)
        {
            s.sprite = newSprite;
        }
    }
}
