using System.Collections.Generic;
using UnityEngine;

public class AquariumManager : MonoBehaviour {

    // The aquarium canvas; each fish reads its size to know where the screen ends.
    public RectTransform myRect;
    public List<GameObject> fishPrefabs;

    private List<GameObject> fishes = new List<GameObject>();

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
        fish.GetComponent<Fish>().SetValues();
        return fish;
    }

    void Update () {
        // A fish destroys itself past the far edge or after fading out; one of the same kind
        // takes its place.
        for (int i = 0; i < fishes.Count; i++)
        {
            if (fishes[i] == null)
            {
                fishes[i] = CreateFish(fishPrefabs[i]);
            }
        }
    }
}
