using UnityEngine;

/// <summary>
/// Marks the chicken's head follower; ChickenFlyer removes it. It has no behaviour.
/// </summary>
public class FollowHead : MonoBehaviour
{
}
