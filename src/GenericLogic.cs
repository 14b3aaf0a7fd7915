using UnityEngine;

/// <summary>
/// Base of the egg's and chicken's hit logic: knows its player and plays the kill sound.
/// </summary>
public abstract class GenericLogic : MonoBehaviour
{
    public PlayerLogic currentPlayer;

    /// <summary>
    /// Called by PlayerInput right after the character is created.
    /// </summary>
    public void Init(PlayerInput player)
    {
        currentPlayer = player.GetComponent<PlayerLogic>();
    }

    /// <summary>
    /// True while the player's spawn protection runs.
    /// </summary>
    public bool IsInvincible
    {
        get { return currentPlayer.playerInput.IsUnmovable; }
    }

    public abstract void Collision(CollisionDetector thisPart, CollisionDetector otherPart);

    protected void Killed()
    {
        AudioPlayer.PlayAudio("kill");
    }
}
