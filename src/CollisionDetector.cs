/*
 * Forwards 2D collision enters between two detector-tagged objects to the owning logic's
 * Collision, passing both detectors; contacts with objects that have no detector are ignored.
 */
using UnityEngine;
using PongoEnums;

public class CollisionDetector : MonoBehaviour
{
    public BodyPart bodyPart;

    public GenericLogic generic;

    /// <summary>
    /// Must run before any collision, since OnCollisionEnter2D calls through generic.
    /// </summary>
    public void Init(GenericLogic logic, BodyPart bodyPart)
    {
        this.bodyPart = bodyPart;
        this.generic = logic;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        var comp = collision.collider.gameObject.GetComponent<CollisionDetector>();
        if (comp != null)
        {
            generic.Collision(this, comp);
        }
    }
}
