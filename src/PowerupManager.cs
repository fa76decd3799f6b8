/*
 * Applies a picked-up powerup. Speed changes go to the player found at Start, while magnet and
 * bubble become flags on the item manager. am is never looked up here, so it must be assigned
 * beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour
{

    public bool hasBubble;
    public int bubbleLevel;

    public bool hasMagnet;
    public int magnetLevel;

    public bool hasWings;
    public int wingsLevel;

    public Image bubbleImage;
    private float powerupLengthCounter;

    public AudioManager am;
    public PlayerController player;
    public ItemManager im;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        im = FindObjectOfType<ItemManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivatePowerup(bool isBoost, float boostTime, bool isBubble, bool isSlow, float decreaseTime, bool isMagnet)
    {
        if (isBoost)
        {
            player.IncreaseSpeed(boostTime);
        }

        if (isSlow)
        {
            player.DecreaseSpeed(decreaseTime);
        }

        // A held magnet or bubble is never cleared or replaced here; each flag only turns on while
        // it is false.
        if (im.hasMagnet == false)
        {
            im.hasMagnet = isMagnet;
            if (isMagnet == true)
            {
            }
        }

        if (im.hasBubble == false)
        {
            im.hasBubble = isBubble;
            if (isBubble == true)
            {
                // The sound plays only when the bubble is newly gained.
                am.PlayBubbleCollectSound();
            }


        }
    }

}
