/*
 * Builds and swaps a player's body, alternating between an egg and a chicken prefab held as a
 * child of this object. Init picks the player number, announces it with OnNewPlayerInit so the
 * matching button forwards taps to ButtonClicked, spawns the first body and starts the swap timer.
 * Swaps read the current body's position before spawning the next form, and each spawn restarts a
 * short window in which taps are ignored.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class PlayerInput : MonoBehaviour
{
	public PlayerLogic playerLogic;
	public GameLogic game;

	public GameObject eggPrefab;
	public GameObject chickenPrefab;
	public bool goForth;

	public int playerNumber;
	static int playerNumberIncrementation;

	public bool isChicken;
	private ChickenEggSwapperTimer swapTimer;

	private float lastSpawnTime, spawnUnmovableTime = 2;

	/// <summary>
	/// True for spawnUnmovableTime seconds after the latest spawn: a spawn at time 10 blocks
	/// movement until 12.
	/// </summary>
	public bool IsUnmovable
	{
		get{
			return Time.time < lastSpawnTime + spawnUnmovableTime;
		}
	}

	private void Start ()
	{
		Events.EventManager.Initialize(this);

		if (playerLogic == null)
		{
			playerLogic =  GetComponent<PlayerLogic>();
		}


	}


	public void Init(GameLogic game, int playerNumber)
	{
		this.game = game;

		// Remove existing childs
		while (transform.childCount > 0) {
			Destroy(transform.GetChild(0).gameObject);
			// Destroy is deferred to the end of the frame, so detaching the child is what makes
			// childCount drop and lets the loop end.
			transform.GetChild(0).parent = null;
		}

		if (playerNumber != -1) {
			this.playerNumber = playerNumber;
		} else {
			// A value of -1 takes the next number from a counter shared by all instances, starting
			// at 0.
			this.playerNumber = playerNumberIncrementation++;
		}

		Events.EventManager.Trigger("OnNewPlayerInit", this.playerNumber, new UnityAction(ButtonClicked));

		// Random.value lies in 0 to 1, so with probabilityOfEggStart 0.7 about 30 percent of
		// players start as chickens.
		bool beginAsChicken = UnityEngine.Random.value > StaticSettings.SkinSettings.probabilityOfEggStart;
		if (beginAsChicken)
		{
			CreateChicken(true);
		}
		else
		{
			CreateEgg(true);
		}

		if (swapTimer == null)
		{
			swapTimer =  GetComponent<ChickenEggSwapperTimer>();
		}
		if (beginAsChicken)
		{
			swapTimer.StartWithChicken(this);
		}
		else
		{
			swapTimer.StartWithEgg(this);
		}
	}

	void ButtonClicked()
	{
		if (game.IsRunning && playerLogic.StillAlive && !IsUnmovable)
			goForth = true;
	}

	void RecurseLayers(int layer, Transform t)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
		{
			RecurseLayers(layer, child);
		}
	}

	void CreateEgg(bool removeChicken)
	{
		GameObject newEgg = CreatePrefabAsChild(eggPrefab, removeChicken);
        newEgg.GetComponent<EggLogic>().Init(this);
        isChicken = false;

		lastSpawnTime = Time.time;
	}

	GameObject CreateChicken(bool removeEgg)
	{
		GameObject createdChicken = CreatePrefabAsChild(chickenPrefab, removeEgg);
		createdChicken.GetComponent<ChickenLogic>().Init(this);
		isChicken = true;

		lastSpawnTime = Time.time;

		return createdChicken;
	}

	GameObject CreatePrefabAsChild(GameObject prefab, bool removeOldOne = true)
	{
		Vector3 oldPos = Vector3.zero;
		Quaternion oldRot = Quaternion.identity;
		Transform createdTransform = Instantiate(prefab).transform;
		if (transform.childCount > 0) {
			Transform oldContentTransform = transform.GetChild(0);
			// For a chicken the position and rotation come from its ass transform, and when
			// removal is asked the object destroyed is that transform's parent.
			if (isChicken)
			{
				oldContentTransform = oldContentTransform.GetComponent<ChickenLogic>().ass.transform;
			}
			oldPos = oldContentTransform.position;
			oldRot = oldContentTransform.rotation;
     		if (isChicken)
			{
				if (removeOldOne)
				{
					Destroy(oldContentTransform.parent.gameObject);
				}
			}
			else
			{
				if (removeOldOne)
				{
					Destroy(oldContentTransform.gameObject);
				}
			}
			createdTransform.rotation = oldRot;
		} else {
			// With no current body, the spawn position and angles come from the skin settings for
			// this player number.
			oldPos = StaticSettings.SkinSettings.GetPosition(playerNumber);
			createdTransform.localEulerAngles = StaticSettings.SkinSettings.GetEulerAngle(playerNumber);
			
		}
		createdTransform.parent = transform;
		createdTransform.position = oldPos;

		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true)) {
			sr.sortingOrder += playerNumber;
		}

		// Each player gets its own layer counted from Player1, so player 0 uses Player1 and player
		// 2 the layer two above it.
		RecurseLayers(LayerMask.NameToLayer("Player1") + playerNumber, transform);

		return createdTransform.gameObject;
	}

	public void SwapToChicken()
	{
        // Read before spawning: the new chicken is appended after the old egg, which stays alive
        // for the crack effect.
        GameObject oldEgg = transform.GetChild(0).gameObject;
		GameObject newChicken = CreateChicken(false);
        CrackEggAway(oldEgg, newChicken);
    }

    void FlyChickenAway(GameObject chicken)
    {
        chicken.AddComponent<ChickenFlyer>().Init(chicken);
    }

    void CrackEggAway(GameObject egg, GameObject newChicken)
    {
        egg.AddComponent<EggCracker>().Init(egg, newChicken);
    }

    public void SwapToEgg()
	{
     	var oldChicken = transform.GetChild(0).gameObject;
		CreateEgg(false);
		FlyChickenAway(oldChicken);
    }

	public bool IsAggressive()
	{
		if (isChicken)
		{
			return GetComponentInChildren<ChickenControl>().IsPecking();
		}
		else
		{
			return GetComponentInChildren<EggControl>().IsRunning();
		}
	}
}
