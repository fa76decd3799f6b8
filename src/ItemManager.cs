/*
 * Runs the shop for three power-ups: wings, bubble and magnet. Each can be bought once as an item
 * and upgraded through eight levels, with each level's price double the one before. The purchase
 * methods check the coin balance held by the GameManager and deduct the price. They then update
 * the level, owned and maxed fields, redraw the matching shop labels and buttons, and save through
 * the GameManager. UpdateItemTotals recomputes the maxed flags from the levels before drawing the
 * item panel, and UpdateUpgradeTotals draws the upgrade panel from those flags and levels. Start
 * must run SetupUpgradeCosts before any upgrade call, because the upgrade methods index the cost
 * arrays it creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// None of these labels, nor the buttons and GameManager below, are assigned in this class, so
    /// they must be set on the component before Start. Otherwise the first redraw fails on a null
    /// reference.
    /// </summary>
    public Text WingsUpgradePriceText;
    public Text WingsItemLevelText;
    public Text WingsUpgradeLevelText;
    public Text WingsItemPriceText;
    public Text BubbleUpgradePriceText;
    public Text BubbleItemLevelText;
    public Text BubbleUpgradeLevelText;
    public Text BubbleItemPriceText;
    public Text MagnetUpgradePriceText;
    public Text MagnetItemLevelText;
    public Text MagnetUpgradeLevelText;
    public Text MagnetItemPriceText;

    /// <summary>
    /// Set to true when the matching item is bought. The Buy methods refuse a second purchase while
    /// it is set, and UpdateItemTotals shows the item as Equipped.
    /// </summary>
    public bool hasWings;
    public bool hasBubble;
    public bool hasMagnet;

    public Text coinText;

    /// <summary>
    /// The item costs are read but never written in this class, so they come from the component's
    /// serialized values. The upgrade costs are only written after an upgrade, taking the next
    /// entry of the matching cost array.
    /// </summary>
    public double WingsUpgradeCost;
    public double WingsItemCost;
    public double BubbleUpgradeCost;
    public double BubbleItemCost;
    public double MagnetUpgradeCost;
    public double MagnetItemCost;

    /// <summary>
    /// Each level counts the upgrades bought, from 0 to 8, and doubles as the index of the next
    /// upgrade's price in its cost array. The maxed flag goes true when the level reaches 8.
    /// </summary>
    public int wingsLevel;
    public double[] wingsCosts;
    public bool wingsMaxed;
    public int bubbleLevel;
    public double[] bubbleCosts;
    public bool bubbleMaxed;
    public int magnetLevel;
    public double[] magnetCosts;
    public bool magnetMaxed;

    public Button bubblePurchaseUpgradeButton;
    public Button bubblePurchaseItemButton;
    public Button wingsPurchaseUpgradeButton;
    public Button wingsPurchaseItemButton;
    public Button magnetPurchaseUpgradeButton;
    public Button magnetPurchaseItemButton;

    public GameManager gm;


    // Start is called before the first frame update
    void Start()
    {
        // The cost arrays are filled first because the upgrade methods index them and nothing else
        // in this class creates them.
        SetupUpgradeCosts();
        SetupItemCosts();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Eight prices per power-up, one per level, each double the previous. For example, bubble
    /// level 0 costs 5000 and level 7 costs 640000, so all eight bubble upgrades cost 1275000 in
    /// total.
    /// </summary>
    public void SetupUpgradeCosts()
    {
        magnetCosts = new double[] { 30000, 60000, 120000, 240000, 480000, 960000, 1920000, 3840000 };
        bubbleCosts = new double[] { 5000, 10000, 20000, 40000, 80000, 160000, 320000, 640000 };
        wingsCosts = new double[] { 20000, 40000, 80000, 160000, 320000, 640000, 1280000, 2560000 };
    }

    /// <summary>
    /// The f0 format writes the prices and the coin balance as whole numbers, rounded, with no
    /// decimals.
    /// </summary>
    public void SetupItemCosts()
    {
        BubbleItemPriceText.text = BubbleItemCost.ToString("f0");
        MagnetItemPriceText.text = MagnetItemCost.ToString("f0");
        WingsItemPriceText.text = WingsItemCost.ToString("f0");
        coinText.text = gm.coins.ToString("f0");

    }

    /// <summary>
    /// Counts a power-up as maxed if its flag is set or its level is exactly 8. A maxed power-up
    /// shows MAXED and gets a pressed, disabled button; otherwise the stored upgrade cost and the
    /// next level number are shown. Level 0 shows Level 1, the level the next purchase gives.
    /// </summary>
    public void UpdateUpgradeTotals()
    {
        coinText.text = gm.coins.ToString("f0");

        if (wingsMaxed == true || wingsLevel == 8)
        {
            WingsUpgradePriceText.text = "MAXED";
            WingsUpgradeLevelText.text = "Max lvl";
            wingsPurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().PressButton();
            wingsPurchaseUpgradeButton.interactable = false;
        }
        else
        {
            WingsUpgradePriceText.text = WingsUpgradeCost.ToString("f0");
            WingsUpgradeLevelText.text = "Level " + (wingsLevel + 1).ToString("f0");
            wingsPurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            wingsPurchaseUpgradeButton.interactable = true;
        }
        if (bubbleMaxed == true || bubbleLevel == 8)
        {
            BubbleUpgradePriceText.text = "MAXED";
            BubbleUpgradeLevelText.text = "Max lvl";
            bubblePurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().PressButton();
            bubblePurchaseUpgradeButton.interactable = false;
        }
        else
        {
            BubbleUpgradePriceText.text = BubbleUpgradeCost.ToString("f0");
            BubbleUpgradeLevelText.text = "Level " + (bubbleLevel + 1).ToString("f0");
            bubblePurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            bubblePurchaseUpgradeButton.interactable = true;
        }
        if (magnetMaxed == true || magnetLevel == 8)
        {
            MagnetUpgradePriceText.text = "MAXED";
            MagnetUpgradeLevelText.text = "Max lvl";
            magnetPurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().PressButton();
            magnetPurchaseUpgradeButton.interactable = false;
        }
        else
        {
            MagnetUpgradePriceText.text = MagnetUpgradeCost.ToString("f0");
            MagnetUpgradeLevelText.text = "Level " + (magnetLevel + 1).ToString("f0");
            magnetPurchaseUpgradeButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            magnetPurchaseUpgradeButton.interactable = true;
        }
    }

    /// <summary>
    /// Refreshes the maxed flags from the levels (8 or above) before drawing, so the flags match
    /// the levels even if the levels were set without the Upgrade methods. An owned item shows
    /// Equipped with a pressed, disabled button; an unowned one shows its price with an enabled
    /// button.
    /// </summary>
    public void UpdateItemTotals()
    {
        coinText.text = gm.coins.ToString("f0");
        if (bubbleLevel >= 8)
        {
            bubbleMaxed = true;
        }
        else
        {
            bubbleMaxed = false;
        }
        if (wingsLevel >= 8)
        {
            wingsMaxed = true;
        }
        else
        {
            wingsMaxed = false;
        }
        if (magnetLevel >= 8)
        {
            magnetMaxed = true;
        }
        else
        {
            magnetMaxed = false;
        }
        if (hasBubble == true)
        {
            BubbleItemPriceText.text = "Equipped";
            bubblePurchaseItemButton.GetComponent<ButtonSpriteChanger>().PressButton();
            bubblePurchaseItemButton.interactable = false;
        }
        else
        {
            BubbleItemPriceText.text = BubbleItemCost.ToString("f0");
            bubblePurchaseItemButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            bubblePurchaseItemButton.interactable = true;
            BubbleItemLevelText.text = "Level " + (bubbleLevel + 1).ToString("f0");
        }
        // This overwrites the level label written in the branch above, so the label depends only
        // on the maxed flag, whether or not the item is owned.
        if (bubbleMaxed)
        {
            BubbleItemLevelText.text = "Max lvl";
        }
        else
        {
            BubbleItemLevelText.text = "Level " + (bubbleLevel + 1).ToString("f0");
        }
        if (hasWings == true)
        {
            WingsItemPriceText.text = "Equipped";
            wingsPurchaseItemButton.GetComponent<ButtonSpriteChanger>().PressButton();
            wingsPurchaseItemButton.interactable = false;
        }
        else
        {
            WingsItemPriceText.text = WingsItemCost.ToString("f0");
            wingsPurchaseItemButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            wingsPurchaseItemButton.interactable = true;
            WingsItemLevelText.text = "Level " + (wingsLevel + 1).ToString("f0");
        }
        if (wingsMaxed)
        {
            WingsItemLevelText.text = "Max lvl";
        }
        else
        {
            WingsItemLevelText.text = "Level " + (wingsLevel + 1).ToString("f0");
        }
        if (hasMagnet == true)
        {
            MagnetItemPriceText.text = "Equipped";
            magnetPurchaseItemButton.GetComponent<ButtonSpriteChanger>().PressButton();
            magnetPurchaseItemButton.interactable = false;
        }
        else
        {
            MagnetItemPriceText.text = MagnetItemCost.ToString("f0");
            magnetPurchaseItemButton.GetComponent<ButtonSpriteChanger>().ResetButton();
            magnetPurchaseItemButton.interactable = true;
            MagnetItemLevelText.text = "Level " + (magnetLevel + 1).ToString("f0");
        }
        if (magnetMaxed)
        {
            MagnetItemLevelText.text = "Max lvl";
        }
        else
        {
            MagnetItemLevelText.text = "Level " + (magnetLevel + 1).ToString("f0");
        }
    }

    /// <summary>
    /// The guard indexes the price at the current level. At level 2 with 90000 coins, it charges
    /// wingsCosts[2] = 80000, leaving 10000. Wings then move to level 3 and the shown cost becomes
    /// 160000.
    /// </summary>
    public void UpgradeWings()
    {
        if (!wingsMaxed && gm.coins >= wingsCosts[wingsLevel])
        {
            gm.coins -= wingsCosts[wingsLevel];
            wingsLevel++;
            // At 8 there is no next price in the array, so only the maxed flag is set and
            // WingsUpgradeCost keeps its last value.
            if (wingsLevel == 8)
            {
                wingsMaxed = true;
            }
            else
            {
                WingsUpgradeCost = wingsCosts[wingsLevel];
            }
            // Redraws from the updated level and cost, then saves the new coin balance and level
            // through the GameManager.
            UpdateUpgradeTotals();
            gm.SaveGame();
        }
    }

    /// <summary>
    /// Same flow as UpgradeWings, using the bubble array, whose prices run from 5000 to 640000.
    /// </summary>
    public void UpgradeBubble()
    {
        if (!bubbleMaxed && gm.coins >= bubbleCosts[bubbleLevel])
        {
            gm.coins -= bubbleCosts[bubbleLevel];
            bubbleLevel++;
            if (bubbleLevel == 8)
            {
                bubbleMaxed = true;
            }
            else
            {
                BubbleUpgradeCost = bubbleCosts[bubbleLevel];
            }
            UpdateUpgradeTotals();
            gm.SaveGame();
        }
    }

    /// <summary>
    /// Same flow as UpgradeWings, using the magnet array, whose prices run from 30000 to 3840000.
    /// </summary>
    public void UpgradeMagnet()
    {
        if (!magnetMaxed && gm.coins >= magnetCosts[magnetLevel])
        {
            gm.coins -= magnetCosts[magnetLevel];
            magnetLevel++;
            if (magnetLevel == 8)
            {
                magnetMaxed = true;
            }
            else
            {
                MagnetUpgradeCost = magnetCosts[magnetLevel];
            }
            UpdateUpgradeTotals();
            gm.SaveGame();
        }
    }

    /// <summary>
    /// One-time purchase. It charges the serialized item cost only when the bubble is not yet owned
    /// and the coins cover it, then redraws the item panel and saves. If either check fails,
    /// nothing changes.
    /// </summary>
    public void BuyBubble()
    {
        if (gm.coins >= BubbleItemCost && !hasBubble)
        {
            gm.coins -= BubbleItemCost;
            hasBubble = true;
            UpdateItemTotals();
            gm.SaveGame();
        }
    }

    /// <summary>
    /// Same one-time purchase as BuyBubble, applied to the wings.
    /// </summary>
    public void BuyWings()
    {
        if (gm.coins >= WingsItemCost && !hasWings)
        {
            gm.coins -= WingsItemCost;
            hasWings = true;
            UpdateItemTotals();
            gm.SaveGame();
        }
    }

    /// <summary>
    /// Same one-time purchase as BuyBubble, applied to the magnet.
    /// </summary>
    public void BuyMagnet()
    { 
        if (gm.coins >= MagnetItemCost && !hasMagnet)
        {
            gm.coins -= MagnetItemCost;
            hasMagnet = true;
            UpdateItemTotals();
            gm.SaveGame();
        }
    }
}
