/*
 * At Start, caches the Chest component of each child of the object tagged Chests, indexed by child
 * order.
 */
using UnityEngine;


public class Definitions : MonoBehaviour
{
  Chest[] _chests;
  int _chestsCount;
  
  public int chestsCount
  {
    get { return _chestsCount; }
  }
  
  void Start()
  {
    Transform chestsRoot = GameObject.FindGameObjectWithTag("Chests").transform;
    _chestsCount = chestsRoot.childCount;
    _chests = new Chest[_chestsCount];
    for (int i = 0; i < _chests.Length; i++)
    {
      _chests[i] = chestsRoot.GetChild(i).gameObject.GetComponent<Chest>();
    }
  }
  
  public Chest GetChest(int index)
  {
    // Index must lie in 0..chestsCount-1.
    return _chests[index];
  }
}
