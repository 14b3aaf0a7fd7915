/*
 * Chicken-form combat rules. Awake attaches a CollisionDetector to the head, body and ass and tags
 * each with its part, so every contact between two detector-carrying parts reaches Collision.
 * There, only while this player is aggressive, a head touching another player's ass or egg does
 * two things. It sends OnPlayerDamage with that player's number and amount 1, then calls Killed on
 * this chicken. The attacking player must be alive and the target must not be invincible.
 */
using UnityEngine;
using PongoEnums;

public class ChickenLogic : GenericLogic
{
    public GameObject head;
    public GameObject body;
    public GameObject ass;
    public Transform bodyGraphics;
    public Transform leftWing;
    public Transform rightWing;

    // Collisiondetectors
    CollisionDetector headCCD;
    CollisionDetector bodyCCD;
    CollisionDetector assCCD;

    void Awake()
    {
        // Detectors are added at runtime, so head, body and ass each need their own 2D collider
        // for OnCollisionEnter2D to reach them.
        headCCD = head.AddComponent<CollisionDetector>();
        bodyCCD = body.AddComponent<CollisionDetector>();
        assCCD = ass.AddComponent<CollisionDetector>();

        headCCD.Init(this, BodyPart.Head);
        bodyCCD.Init(this, BodyPart.Body);
        assCCD.Init(this, BodyPart.Ass);
    }

    public override void Collision(CollisionDetector thisPart, CollisionDetector otherPart)
    {
        // A chicken that is not aggressive ignores the contact here. Unity reports the same
        // contact to the other object as well, so its own Collision still runs.
        if (currentPlayer.playerInput.IsAggressive())
        {
            // Local switch: setting it to true prints the part pair of every contact this chicken
            // handles.
            bool debug = false;

            if (debug)
            {
                print(string.Format("Chicken: thispart:{0} otherpart:{1}", thisPart.bodyPart, otherPart.bodyPart));
            }

            // Head -> Other ass
            if (thisPart.bodyPart == BodyPart.Head)
            {
                // A head hit on an ass damages that part's player by 1, then Killed is called here.
                if (otherPart.bodyPart == BodyPart.Ass)
                {
                    // Only the attacker's StillAlive is checked here; the target player's alive
                    // state is not checked.
                    if (currentPlayer.StillAlive && !otherPart.generic.IsInvincible)
                    {
                        Events.EventManager.Trigger("OnPlayerDamage", otherPart.generic.currentPlayer.playerInput.playerNumber, 1.0f);
                        Killed();
                    }
                }
            }

            // ------------------------------------------------------------
            // Head -> Other egg
            if (thisPart.bodyPart == BodyPart.Head && otherPart.bodyPart == BodyPart.Egg)
            {
                if (currentPlayer.StillAlive && !otherPart.generic.IsInvincible)
                {
                    Events.EventManager.Trigger("OnPlayerDamage", otherPart.generic.currentPlayer.playerInput.playerNumber, 1.0f);
                    Killed();
                }
            }
        }
    }
}
