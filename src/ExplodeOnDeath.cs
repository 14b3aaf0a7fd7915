using UnityEngine;

/// <summary>
/// Marks a character's death effect; ChickenFlyer and EggCracker remove it. It has no behaviour.
/// </summary>
public class ExplodeOnDeath : MonoBehaviour
{
}
