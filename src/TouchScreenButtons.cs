using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player slots, index = player number, and the numbers joined. Each slot is a join button
/// until a round starts; then the free ones are hidden until the round is cleaned up.
/// </summary>
public class TouchScreenButtons : MonoBehaviour
{
    public PlayerButton[] buttons;
    public List<int> joined = new List<int>();

    void Start ()
    {
        Events.EventManager.Initialize(this);
        ShowJoinButtons();
    }

    public void Join(int number, PlayerButton button)
    {
        joined.Add(number);
        button.InitCancelButton(this, number);
    }

    public void Cancel(int number, PlayerButton button)
    {
        joined.Remove(number);
        button.InitJoinButton(this, number);
    }

    [Events.Listen("InitGame")]
    public void InitGame(object[] parameters)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!joined.Contains(i))
            {
                buttons[i].Deactivate(this, i);
            }
        }
    }

    [Events.Listen("CleanGame")]
    public void CleanGame(object[] parameters)
    {
        ShowJoinButtons();
    }

    void ShowJoinButtons()
    {
        joined.Clear();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(true);
            buttons[i].InitJoinButton(this, i);
        }
    }
}
