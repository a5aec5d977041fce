// Stand-in for the star effect package's controller: each new star effect makes itself the
// current one in Awake; ea is how many stars it shows. Nothing is drawn.
using UnityEngine;

public class starFxController : MonoBehaviour
{
    public static starFxController myStarFxController;
    public int ea;

    void Awake()
    {
        myStarFxController = this;
    }
}
