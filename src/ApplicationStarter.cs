/*
 * Sets a 60 fps target, initializes the event manager and static settings, then activates each
 * object listed in wakeusup.
 */
using UnityEngine;
using System.Collections.Generic;
using Events;

public class ApplicationStarter : MonoBehaviour {
    public List<GameObject> wakeusup = new List<GameObject>();

    void Awake ()
    {
        Application.targetFrameRate = 60;

        EventManager.Initialize();
        StaticSettings.Init();

        // Activation comes after both Init calls, so these objects can use events and skin
        // settings as soon as they wake.
        foreach (var g in wakeusup)
        {
            g.SetActive(true);
        }
    }
}
