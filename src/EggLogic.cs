/*
 * Egg-form combat rules. Awake tags the assigned collider object as the Egg part. Collision acts
 * only while this player is aggressive. An egg hitting a chicken's ass damages that player by 1
 * and calls Killed on this egg. Egg-on-egg contact damages both players by 1 and calls Killed on
 * both eggs.
 */
using UnityEngine;
using PongoEnums;

public class EggLogic : GenericLogic
{
    CollisionDetector eggCCD;

    public GameObject eggColliderObject;

    public GameObject crackPicture;

    void Awake()
    {
        // eggColliderObject must be assigned before Awake; it needs a 2D collider for contacts to
        // arrive.
        eggCCD = eggColliderObject.AddComponent<CollisionDetector>();
        eggCCD.Init(this, BodyPart.Egg);
    }

    public override void Collision (CollisionDetector thisPart, CollisionDetector otherPart)
    {
        if (currentPlayer.playerInput.IsAggressive())
        {
            // Egg to chicken ass
            bool debug = false;

            if (debug)
            {
                print(string.Format("Egg: thispart:{0} otherpart:{1}", thisPart.bodyPart, otherPart.bodyPart));
            }

            if (thisPart.bodyPart == BodyPart.Egg && otherPart.bodyPart == BodyPart.Ass)
            {
                if (currentPlayer.StillAlive && !otherPart.generic.IsInvincible)
                {
                    Events.EventManager.Trigger("OnPlayerDamage", otherPart.generic.currentPlayer.playerInput.playerNumber, 1.0f);
                    Killed();
                }
            }

            // ------------------------------------------------------------
            // Egg collide to other egg
            if (thisPart.bodyPart == BodyPart.Egg && otherPart.bodyPart == BodyPart.Egg)
            {
                // Unlike the ass case, this also requires the other player to be alive and this
                // egg not to be invincible.
                if (currentPlayer.StillAlive && otherPart.generic.currentPlayer.StillAlive && !otherPart.generic.IsInvincible && !IsInvincible)
                {
                    Events.EventManager.Trigger("OnPlayerDamage", otherPart.generic.currentPlayer.playerInput.playerNumber, 1.0f);
                    Events.EventManager.Trigger("OnPlayerDamage", currentPlayer.playerInput.playerNumber, 1.0f);
                    Killed();
                    ((EggLogic) otherPart.generic).Killed();
                }
            }
        }
    }
}
