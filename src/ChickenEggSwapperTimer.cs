/*
 * Randomly switches a player between egg and chicken form. StartWithEgg or StartWithChicken
 * records the player and its starting form. After that, CheckIfChanges runs every half second and
 * right after each swap. It reads the skin's egg or chicken curve at the time since the last swap
 * and swaps when a random roll falls below that value. One of the Start methods must run before
 * Update, because Swap reads the stored player.
 */
using UnityEngine;

public class ChickenEggSwapperTimer : MonoBehaviour {

    float lastSwapTime;
    PlayerLogic player;
    float checkInterval = 0.5f;
    float lastCheck;
    bool nowEgg;

    // Use this for initialization
    void Start ()
    {

    }

    public void StartWithEgg(PlayerInput player)
    {
        lastSwapTime = Time.time;
        this.player = player.GetComponent<PlayerLogic>();
        nowEgg = true;

        CheckIfChanges();
    }

    public void StartWithChicken(PlayerInput player)
    {
        lastSwapTime = Time.time;
        this.player = player.GetComponent<PlayerLogic>();
        nowEgg = false;

        CheckIfChanges();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (lastCheck + checkInterval < Time.time)
        {
            CheckIfChanges();
        }

    }

    void CheckIfChanges()
    {
        lastCheck = Time.time;
        // The curve value is used directly as the swap chance for each check. For example, 0.2
        // gives a 20% chance every half second; values of 0 or less never swap.
        float probability = !nowEgg ? StaticSettings.SkinSettings.chickenCurve.Evaluate(Time.time - lastSwapTime)
            : StaticSettings.SkinSettings.eggCurve.Evaluate(Time.time - lastSwapTime);
        if (Random.value < probability)
        {
            Swap();
        }
    }

    void Swap()
    {
        // Dead players don't swap.
        if (!player.StillAlive)
        {
            // A dead player keeps lastSwapTime unchanged, so the elapsed time keeps growing on
            // later checks.
            return;
        }

        if (nowEgg)
        {
            player.playerInput.SwapToChicken();
            nowEgg = false;
        }
        else
        {
            player.playerInput.SwapToEgg();
            nowEgg = true;
        }

        lastSwapTime = Time.time;

        // Rechecks at once with elapsed time zero, so the new form's curve value at time 0 decides
        // whether it swaps straight back.
        CheckIfChanges();
    }
}
