/*
 * Full-screen fade driven by the StartFade event. StartFade shows the image and starts the effect.
 * Update raises alpha by 2 per second until it reaches 1.2, then triggers InitGame or CleanGame
 * depending on the event's flag. It then lowers alpha by 3 per second to 0, hides the image and
 * triggers FadeOver.
 */
using UnityEngine;
using UnityEngine.UI;
using Events;

public class FadeToBlack : MonoBehaviour {
    Image img;
    public bool doEffect = false;
    float alpha = 0.0f;
    bool fadeToBlack = true;
    bool gameStarting = true;

    // Use this for initialization
    void Start ()
    {
        img = GetComponent<Image>();
        img.enabled = false;

        // Add us as a listening object
        EventManager.Initialize(this);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (doEffect)
        {
            Color clr = img.color;

            if (fadeToBlack)
            {
                // Fade
                alpha += Time.deltaTime * 2.0f;
                // Alpha is clamped only when applied, so the climb from 1.0 to 1.2 holds full
                // black for 0.1 s before the event fires.
                clr.a = Mathf.Clamp01(alpha);

                // Done?
                if (alpha >= 1.2f)
                {
                    fadeToBlack = false;
                    OnCompletelyOpaque();
                }
            }
            else
            {
                // Fade
                alpha -= Time.deltaTime * 3.0f;
                clr.a = Mathf.Clamp01(alpha);

                // Done?
                if (alpha <= 0.0f)
                {
                    // Resetting the direction makes the next StartFade begin by darkening again.
                    fadeToBlack = true;
                    doEffect = false;
                    FadeOver();
                }
            }

            img.color = clr;
        }
    }

    [Listen("StartFade")]
    public void StartFade(object[] parameters)
    {
        // The first parameter must be a boxed bool.
        gameStarting = (bool)parameters[0];
        doEffect = true;
        img.enabled = true;

        if (!gameStarting)
        {
            // Starting at −1 adds 0.5 s at clamped zero before the image darkens, so opaque comes
            // after 1.1 s instead of 0.6 s from 0.
            alpha = -1.0f; // Skip waiting to close.
        }
    }

    void OnCompletelyOpaque()
    {
        // Start/stop the game
        if (gameStarting)
        {
            // These event names must match the Listen names of their handlers exactly.
            EventManager.Trigger("InitGame");
        }
        else
        {
            EventManager.Trigger("CleanGame");
        }
    }

    void FadeOver()
    {
        img.enabled = false;
        EventManager.Trigger("FadeOver");
    }
}
