/*
 * At Start, caps the frame rate at 30, generates visited rooms and builds a list with one
 * placeholder entry per trap. It then runs a coroutine that enables the game manager after 2
 * seconds and hides the intro 0.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Intro : MonoBehaviour
{
  public Fader fader;
  public Transform trapsParent;
  public GameObject trapInfoPrefab;

  void Start()
  {
    Application.targetFrameRate = 30;
	
    Helpers.visitedRooms.GenerateRooms();

    // Generate traps.
    GenerateTrapsInfo();

    // Play intro.
    StartCoroutine(PlayIntro());
  }

  /// <summary>
  /// Enabling the game manager lets its Start run, which loads saved data and shows race selection
  /// or the main menu.
  /// </summary>
  IEnumerator PlayIntro()
  {
    // Wait for effects.
    yield return new WaitForSeconds(2f);

    // Enable game manager - activate main menu.
    Helpers.gameManager.enabled = true;

    // Wait more.
    yield return new WaitForSeconds(0.5f);

    // Deactivate intro objects.
    gameObject.SetActive(false);
  }

  protected void GenerateTrapsInfo()
  {
    float traphHeight = 30f;

    // Update container height.
    RectTransform rt = trapsParent.gameObject.GetComponent<RectTransform>();
    Vector2 _size = rt.sizeDelta;
    // One spare row is added: with 5 traps at 30 each, the container is 180 tall.
    _size.y = (Globals.numberOfTraps + 1)*traphHeight;
    rt.sizeDelta = _size;
    rt.localPosition = Vector2.zero;

    // Generate traps prefabs.
    GameObject t = null;
    // Entries start at local y -20 and step down 30 each: -20, -50, -80.
    Vector3 trapPos = new Vector3(5.0f, -20f, 0f);
    Vector3 trapScale = new Vector3(1f, 1f, 1f);
    for (int i = 0; i < Globals.numberOfTraps; i++)
    {
      t = (GameObject)Instantiate(trapInfoPrefab);
      t.transform.SetParent(trapsParent);

      t.transform.localPosition = trapPos;
      t.transform.localScale = trapScale;
      t.transform.GetChild(0).gameObject.GetComponent<Text>().text = "[not found yet]";


      trapPos.y -= traphHeight;
    }
  }
}
