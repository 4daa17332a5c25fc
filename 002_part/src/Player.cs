/*
 * Sets up and drives the player character: Init spawns the race-chosen prefab twice, as the
 * in-world body under this object and as a menu portrait, takes the Animator from the body's first
 * child, caches Move and Attack, then hides the object until StartGame. Init must run before the
 * other methods, which use the cached scripts. Each room entry places the player at
 * initialPosition and walks it to targetPos, but only the normal room then waits for a tap to
 * attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    public GameObject[] playerPrefabs;
    public Transform menuPlayerImageRoot;

    public Vector2 initialPosition = new Vector2(0f, -2f);
    public Vector2 targetPos = new Vector2(0f, 1f);
    public Vector2 initialScale = new Vector2(1.4f, 1.4f);
    public float walkSpeed = 2.5f;

    public Text tapText;
    public GameObject bossWarning;

    private FacingDirections facingDir;
    public FacingDirections FacingDir { get { return facingDir; } set { facingDir = value; } }
    
    private Animator _playerAnimator;
    public Animator playerAnimator { get { return _playerAnimator; } set { _playerAnimator = value; } }

    private Move moveScript;
    private Attack attackScript;

    private GameObject playerSpritesRoot;

    public void Init() {
        // Race is one-based: race 1 picks playerPrefabs[0], and a race of 0 or past the array's
        // length throws.
        playerSpritesRoot = Instantiate(playerPrefabs[Globals.playerStats.race - 1]);
        playerSpritesRoot.transform.SetParent(transform);
        transform.localScale = initialScale;

        GameObject head = Instantiate(playerPrefabs[Globals.playerStats.race - 1]);
        head.transform.SetParent(menuPlayerImageRoot);
        head.transform.localScale = new Vector3(150, 150, 1);
        head.transform.localPosition = Vector3.zero;

        // The prefab must have a child at index 0 holding the Animator, or GetChild throws.
        playerAnimator = playerSpritesRoot.transform.GetChild (0).gameObject.GetComponent<Animator> (); 

        moveScript = GetComponent<Move> ();
        attackScript = GetComponent<Attack> ();

        // The player stays hidden after Init until StartGame activates it.
        Deactivate ();
    }

    public void StartGame() {
        Globals.playerAlive = true;
        gameObject.SetActive (true);
    }

    public void SetInitPosition() {
        transform.position = initialPosition;
        ChangeFacingDir (FacingDirections.Up);
        Helpers.PlayAnim (gameObject, "Stand", FacingDir);
    }

    public void RevivePlayer() {
        Globals.playerAlive = true;
        // Revival places the player straight at targetPos, skipping the walk in.
        transform.position = targetPos;
        ChangeFacingDir (FacingDirections.Up);
        Helpers.PlayAnim (gameObject, "Stand", FacingDir);
    }

    public void InitInTheRoom() {
        SetInitPosition ();
        // GetReadyForFight is handed to Move as its callback, leading to the tap prompt and then
        // StartAttack.
        moveScript.Go (targetPos, walkSpeed, GetReadyForFight);
    }

    public void InitInTheTrapRoom() {
        transform.position = initialPosition;
        // A null callback means no fight prompt follows this walk.
        moveScript.Go (targetPos, walkSpeed, null);
    }

    public void InitInTheSpecialEncounter() {
        transform.position = initialPosition;
        moveScript.Go (targetPos, walkSpeed, null);
    }

    private void GetReadyForFight() {
        Helpers.touchManager.WaitForTouch (tapText, "Tap to\nfight", StartAttack);
    }

    public void StartAttack() {
        attackScript.Go ();
    }

    public void ChangeFacingDir (FacingDirections dir) {
        FacingDir = dir;
    }

    public void Die (float delay) {
        StartCoroutine (DieCoroutine (delay));
    }

    IEnumerator DieCoroutine (float delay) {
        // With a delay of zero or less the steps below run at once, inside the Die call.
        if (delay > 0) {
            yield return new WaitForSeconds (delay);
        }

        moveScript.enabled = false;
        Globals.playerAlive = false;
        Helpers.PlayAnim (gameObject, "Dead", FacingDirections.none);
        Helpers.audioManager.PlayDieSound ();
        Helpers.audioManager.PlayPlayerDeath ();
    }

    public void Deactivate() {
        gameObject.SetActive (false);
    }

}
