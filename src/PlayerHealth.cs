using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a health value that is set only once, from startingHealth at Start.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    private float health;
    public Text healthText;
    public float startingHealth = 100f;
    // Start is called before the first frame update
    void Start()
    {
        health = startingHealth;
        UpdateHealthTotal();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Writes the value as a plain number with no formatting.
    /// </summary>
    private void UpdateHealthTotal()
    {
        healthText.text = health.ToString();
    }
}
