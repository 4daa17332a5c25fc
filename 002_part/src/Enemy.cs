/*
 * Holds one enemy's display data. SetState(true) computes a strength from the current dungeon and
 * room, shows it and activates the enemy. The three other methods only deactivate it, and the last
 * strength is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public int index;
    public string enemyName = "Enemy";
    public string enemyDesc = "Enemy found in this room";
    public Sprite image;
    public AudioClip enemySound;
    public int dropChance = 10;
    public Text strengthText;

    int _strength;
    public int strength
    {
        get { return _strength; }
    }

    public void SetState(bool state)
    {
        if (state)
        {
            // The strength is recomputed on each activation, so Globals.actualDungeon and
            // actualRoom must already be set.
            _strength = (int)Calculations.GetEnemyStrength(Globals.actualDungeon, Globals.actualRoom);
            strengthText.text = Helpers.NumberToString(_strength);
        }
        gameObject.SetActive(state);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void InitInTheTrapRoom()
    {
        gameObject.SetActive(false);
    }

    public void InitInTheSpecialEncounter()
    {
        gameObject.SetActive(false);
    }
}
