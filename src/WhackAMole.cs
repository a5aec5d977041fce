/*
 * Spawns moles into free holes on a fixed timer. Start sizes holeBusy to the hole list and
 * schedules SpawnMole to run every spawnTime seconds, the first one spawnTime after Start. Each
 * tick picks a random free hole, marks it busy and hands the new mole this controller and the
 * hole's index, which ResetHoleStatus takes to free that hole again. When every hole is busy, a
 * tick spawns nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhackAMole : MonoBehaviour {

	public GameObject molePrefab;
	public List<Transform> holes;
	public float spawnTime = 1.5f;
	public int hitCounter;
	public int missCounter;
	private bool[] holeBusy;

	// Use this for initialization
	void Start ()
	{
		this.holeBusy = new bool[holes.Count];
		this.InvokeRepeating ("SpawnMole", spawnTime, spawnTime);
	}

	void SpawnMole()
	{
		List<int> freeHoles = new List<int>();
		for (int i = 0; i < holeBusy.Length; i++)
		{
			if (holeBusy[i] == false)
			{
				freeHoles.Add(i);
			}
		}
		if (freeHoles.Count == 0)
		{
			return;
		}
		// The integer Random.Range excludes its upper bound, so with 3 free holes it picks
		// position 0, 1 or 2 in freeHoles.
		int index = freeHoles[Random.Range(0, freeHoles.Count)];
		this.holeBusy[index] = true;
		GameObject mole = Instantiate(molePrefab, holes[index]);
		mole.GetComponent<Mole>().SetController(this, index);
	}

	public void IncrementHitCounter()
	{
		this.hitCounter++;
	}

	public void IncrementMissCounter()
	{
		this.missCounter++;
	}

	public void ResetHoleStatus(int index)
	{
		this.holeBusy[index] = false;
	}
}
