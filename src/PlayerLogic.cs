using UnityEngine;

/// <summary>
/// A player's health. It takes the damage of each OnPlayerDamage that names its player.
/// </summary>
public class PlayerLogic : MonoBehaviour
{
    public PlayerInput playerInput;
    public float health = 1.0f;

    public bool StillAlive
    {
        get { return health > 0; }
    }

    void Awake()
    {
        if (playerInput == null)
        {
            playerInput = GetComponent<PlayerInput>();
        }
        Events.EventManager.Initialize(this);
    }

    [Events.Listen("OnPlayerDamage")]
    public void OnPlayerDamage(object[] parameters)
    {
        // parameters: the player number and the damage.
        if ((int) parameters[0] == playerInput.playerNumber)
        {
            health -= (float) parameters[1];
        }
    }
}
