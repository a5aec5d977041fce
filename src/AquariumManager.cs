using System.Collections.Generic;
using UnityEngine;

public class AquariumManager : MonoBehaviour {

    // The aquarium canvas; each fish reads its size to know where the screen ends.
    public RectTransform myRect;
    public List<GameObject> fishPrefabs;

    private List<GameObject> fishes = new List<GameObject>();
    // SetValues uses the size and position that a fish's Start reads, so a new fish is placed in
    // the frame after it was made, when its Start has run and before its first Update.
    private List<Fish> madeThisFrame = new List<Fish>();
    private List<Fish> madeLastFrame = new List<Fish>();

    private void Start()
    {
        for (int i = 0; i < fishPrefabs.Count; i++)
        {
            fishes.Add(CreateFish(fishPrefabs[i]));
        }
    }

    private GameObject CreateFish(GameObject prefab)
    {
        GameObject fish = Instantiate(prefab, myRect);
        fish.GetComponent<Fish>().SetController(this);
        madeThisFrame.Add(fish.GetComponent<Fish>());
        return fish;
    }

    void Update () {
        foreach (Fish fish in madeLastFrame)
        {
            fish.SetValues();
        }
        // A fish destroys itself past the far edge or after fading out; one of the same kind
        // takes its place.
        for (int i = 0; i < fishes.Count; i++)
        {
            if (fishes[i] == null)
            {
                fishes[i] = CreateFish(fishPrefabs[i]);
            }
        }
        madeLastFrame = madeThisFrame;
        madeThisFrame = new List<Fish>();
    }
}
