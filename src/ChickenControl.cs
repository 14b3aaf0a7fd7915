using UnityEngine;

/// <summary>
/// Dashes the chicken forward for half a second each time its player's goForth is set. Its parts
/// have a Rigidbody2D each, and all of them move.
/// </summary>
public class ChickenControl : MonoBehaviour
{
    public float speed = 4;
    public bool dash;

    float dashDuration = 0.5f;
    float dashEndTime;
    PlayerInput player;

    void Start ()
    {
        player = transform.parent.GetComponent<PlayerInput>();
    }

    void Update ()
    {
        if (player.goForth)
        {
            player.goForth = false;
            dashEndTime = Time.time + dashDuration;
        }
        dash = IsPecking();
        foreach (var rig in GetComponentsInChildren<Rigidbody2D>())
        {
            rig.velocity = dash ? (Vector2) transform.up * speed : Vector2.zero;
        }
    }

    public bool IsPecking()
    {
        return Time.time < dashEndTime;
    }
}
