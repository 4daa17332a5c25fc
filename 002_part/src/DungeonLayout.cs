/*
 * Component on a room layout; stores an integer ExitsType, default 1.
 */
using UnityEngine;

public class DungeonLayout : MonoBehaviour
{
  public int ExitsType = 1;
}
