/*
 * Plays an egg cracking open with a chicken emerging. Init detaches the egg and strips its
 * control, logic, force, physics, colliders, feet and hatch effects. It also lowers the sprites
 * under this object and parks the chicken far away. Update then steps a timed state machine
 * measured from Init. At 0.5 s the crack picture shows. At 1 s the egg switches to the split
 * sprite and the chicken moves to this object. At 2 s the sprites sink further and the component
 * removes itself. Every frame, both objects' scales follow the skin's egg-crack curves.
 */
using UnityEngine;


/// <summary>
/// This class lives on the enemy egg, and handles eggland stuff
/// </summary>
public class EggCracker : MonoBehaviour
{

    Transform eggCache; // Egg
    Transform chickenCache; // Chicken

    GameObject _crackPicture;
    float startTime;
    
    float eggCrackTime = 0.5f;
    float eggSplitTime = 1.0f;
    float chickenReady = 2.0f;
    SpriteRenderer spriteRenderer;
    EggCrackState state = EggCrackState.inited;

    // Use this for initialization
    public void Init (GameObject egg, GameObject newChicken)
    {
        chickenCache = newChicken.transform;
        // The chicken stays parked here until the split step moves it to this object's position.
        chickenCache.position = new Vector3(1000.0f, 1000.0f, 1000.0f); // To start somewhere tucked away.
        startTime = Time.time;
        eggCache = egg.transform;

        // Stop parenting to walkingplane
        eggCache.parent = null;

        // Get the crack picture
        _crackPicture = egg.GetComponent<EggLogic>().crackPicture;

        // Terminate every single piece of logic that egg has. No control, no springs.
        Destroy(egg.GetComponentInChildren<EggControl>());
        Destroy(egg.GetComponentInChildren<EggLogic>());
        Destroy(egg.GetComponentInChildren<ConstantForce2D>());
        Destroy(egg.GetComponentInChildren<ExplodeOnDeath>());
        Destroy(egg.GetComponentInChildren<Rigidbody2D>());

        // With every 2D collider removed, the egg's CollisionDetector no longer receives contacts.
        foreach (Collider2D coll in egg.GetComponentsInChildren<Collider2D>())
        {
            Destroy(coll);
        }

        // Animation
        WalkAnimation anim = egg.GetComponentInChildren<WalkAnimation>();
        spriteRenderer = anim.gameObject.GetComponent<SpriteRenderer>();
        Destroy(anim.foot1.gameObject);
        Destroy(anim.foot2.gameObject);
        Destroy(anim.hatchEffect1.gameObject);
        Destroy(anim.hatchEffect2.gameObject);
        Destroy(anim);

        // Remove faces.
        foreach (var halo in GetComponentsInChildren<HaloCreator>())
        {
            halo.RemoveHalo();
        }

        // Sorting layer - put under everything.
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sr.sortingOrder -= 20;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // State machine.
        switch (state)
        {
            case EggCrackState.inited:
                // Every threshold is measured from Init, not from the previous state, so the split
                // comes 0.5 s after the crack. Only one state advances per frame.
                if (Time.time - startTime > eggCrackTime)
                {
                    // Show crack graphic
                    _crackPicture.SetActive(true);
                    state = EggCrackState.eggCracked;
                }
                break;
            case EggCrackState.eggCracked:
                if (Time.time - startTime > eggSplitTime)
                {
                    // Egg graphic
                    Destroy(_crackPicture.gameObject);
                    spriteRenderer.sprite = StaticSettings.SkinSettings.splittedEggSprite;
                    // Lowering the order by one more puts the split sprite just beneath sprites
                    // that shared its previous order.
                    spriteRenderer.sortingOrder -= 1;
                    chickenCache.position = transform.position;

                    state = EggCrackState.eggSplitted;
                }
                break;
            case EggCrackState.eggSplitted:
                if (Time.time - startTime > chickenReady)
                {
                    state = EggCrackState.done;

                    // Sorting layer.
                    foreach (var sr in GetComponentsInChildren<SpriteRenderer>(true))
                    {
                        sr.sortingOrder -= 20;
                    }

                    // Destroy is deferred, so the scale step below still runs on this frame; the
                    // egg object itself stays.
                    Destroy(this);
                }
                break;
            default:
                break;
        }

        // Move scales.
        float t = Time.time - startTime;
        eggCache.localScale = Vector3.one * StaticSettings.SkinSettings.EggCrackEggScale.Evaluate(t);
        // Unity's null comparison is also true for a destroyed chicken, so the egg keeps scaling
        // after the chicken is gone.
        if (chickenCache != null)
        {
            chickenCache.localScale = Vector3.one * StaticSettings.SkinSettings.EggCrackChickenScale.Evaluate(t);
        }
    }

    /// <summary>
    /// The states advance in declaration order; done is the last state set before the component
    /// removes itself.
    /// </summary>
    enum EggCrackState
    {
        inited,
        eggCracked,
        eggSplitted,
        done
    }
}
