using UnityEngine;

/// <summary>
/// Runs the egg forward for half a second each time its player's goForth is set.
/// </summary>
public class EggControl : MonoBehaviour
{
    public float speed = 3;

    float runDuration = 0.5f;
    float runEndTime;
    PlayerInput player;
    Rigidbody2D r;

    void Start ()
    {
        player = transform.parent.GetComponent<PlayerInput>();
        r = GetComponent<Rigidbody2D>();
    }

    void Update ()
    {
        if (player.goForth)
        {
            player.goForth = false;
            runEndTime = Time.time + runDuration;
        }
        r.velocity = IsRunning() ? (Vector2) transform.up * speed : Vector2.zero;
    }

    public bool IsRunning()
    {
        return Time.time < runEndTime;
    }
}
