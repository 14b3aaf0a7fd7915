using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Events;

/// <summary>
/// The round: the start button fades in, InitGame makes the joined players, the countdown sets the
/// round running, and when one player or none is left the screen fades and CleanGame removes them.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public GameObject playerPrefab;
    public TouchScreenButtons touchScreenButtons;
    public List<PlayerLogic> players = new List<PlayerLogic>();

    /// <summary>
    /// From StartGame until CleanGame.
    /// </summary>
    bool roundOn;

    public bool IsRunning { get; private set; }

    void Start ()
    {
        EventManager.Initialize(this);
    }

    void Update ()
    {
        if (IsRunning && players.Count(p => p.StillAlive) <= 1)
        {
            IsRunning = false;
            EventManager.Trigger("StartFade", false);
        }
    }

    public void StartGame()
    {
        if (!roundOn && touchScreenButtons.joined.Count >= 2)
        {
            roundOn = true;
            EventManager.Trigger("StartFade", true);
        }
    }

    [Listen("InitGame")]
    public void InitGame(object[] parameters)
    {
        foreach (int number in touchScreenButtons.joined)
        {
            var player = Instantiate(playerPrefab).GetComponent<PlayerInput>();
            player.Init(this, number);
            players.Add(player.GetComponent<PlayerLogic>());
        }
    }

    [Listen("FadeOver")]
    public void FadeOver(object[] parameters)
    {
        if (roundOn && !IsRunning)
        {
            EventManager.Trigger("OnStartCountDonw", 3);
        }
    }

    [Listen("OnCountDownZero")]
    public void OnCountDownZero(object[] parameters)
    {
        IsRunning = true;
    }

    [Listen("CleanGame")]
    public void CleanGame(object[] parameters)
    {
        roundOn = false;
        foreach (var player in players)
        {
            Destroy(player.gameObject);
        }
        players.Clear();
    }
}
