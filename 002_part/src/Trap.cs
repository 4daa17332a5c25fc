/*
 * Inspector data for one trap room: image, name, description and difficulty.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    public int index = 0;
    public Sprite image;
    public string trapName = "Trap";
    public string trapDesc = "Deadly trap found in this room";
    public float trapDifficulty = 100;
   
}
