/*
 * Holds four inspector-assigned Chest references: wooden, silver, golden and magical.
 */
using UnityEngine;


public class ChestsManager : MonoBehaviour
{
  // Chests GameObjects.
  public Chest woodenChest;
  public Chest silverChest;
  public Chest goldenChest;
	public Chest magicalChest;
}
