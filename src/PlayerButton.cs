/*
 * Drives one touch-screen player slot button whose role changes as players join.
 * TouchScreenButtons sets it up through Deactivate, InitJoinButton or InitCancelButton, each of
 * which stores the owner and slot number; the two Init methods also rewire the click handler so a
 * tap calls back into TouchScreenButtons with that number. When a player with the same number is
 * initialized, the OnNewPlayerInit event rewires the click to that player's callback and tints the
 * button with the slot's skin colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerButton : MonoBehaviour
{
    public Button button;
    public Image buttonImage;
    public Image joinImage;

    private Color defaultColor = new Color(1, 1, 1, 1);

    TouchScreenButtons touchScreenButtons;
    int playerNumber;
    bool started;
    bool acceptHover;

    /// <summary>
    /// Guarded by started so the Init methods can run this setup before Unity does, for example on
    /// an inactive object; Unity's later call then returns at once.
    /// </summary>
    void Start()
    {
        if (started) {
            return;
        }
        started = true;

        Events.EventManager.Initialize(this);

        if (buttonImage == null)
        {
            buttonImage = GetComponentInChildren<Image>();
        }
        if (joinImage == null)
        {
            // Searches under the first child, so the object needs at least one child.
            joinImage = transform.GetChild(0).GetComponentInChildren<Image>();
        }
        if (button == null)
        {
            button = GetComponentInChildren<Button>();
        }
    }

    public void Deactivate(TouchScreenButtons touchScreenButtons, int playerNumber)
    {
        this.touchScreenButtons = touchScreenButtons;

        Start();
        this.playerNumber = playerNumber;
        gameObject.SetActive(false);
    }

    public void InitJoinButton(TouchScreenButtons touchScreenButtons, int playerNumber)
    {
        acceptHover = false;
        this.touchScreenButtons = touchScreenButtons;

        Start();
        this.playerNumber = playerNumber;
        joinImage.enabled = true;
        // Listeners are cleared first so repeated initialization never leaves Join and Cancel both
        // attached.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Join);
        buttonImage.color = defaultColor;
    }

    public void InitCancelButton(TouchScreenButtons touchScreenButtons, int number)
    {
        this.touchScreenButtons = touchScreenButtons;

        Start();
        playerNumber = number;

        joinImage.enabled = false;
        // A tap on the taken slot cancels it; the colour shows the slot is taken.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Cancel);
        buttonImage.color = StaticSettings.SkinSettings.GetColor(playerNumber);
    }
    public void Join()
    {
        touchScreenButtons.Join(playerNumber, this);
    }

    public void Cancel()
    {
        touchScreenButtons.Cancel(playerNumber, this);
    }

    [Events.Listen("OnNewPlayerInit")]
    public void OnNewPlayerInit(object[] parameters)
    {
        // parameters holds the player number and then a UnityAction, as sent by PlayerInput.Init;
        // buttons with other numbers ignore the event.
        int playerNumber = (int) parameters[0];
        if (this.playerNumber == playerNumber)
        {
            acceptHover = true;
            var callback = (UnityAction) parameters[1];
            buttonImage.color = StaticSettings.SkinSettings.GetColor(this.playerNumber);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(callback);
            joinImage.enabled = false;
        }
    }
}
