/*
 * Activates one child picked at random, or deactivates every child. With no children, both methods
 * do nothing.
 */
using UnityEngine;

public class Decorations : MonoBehaviour
{
    public void ShowDecoration()
    {
        int shown = Random.Range(0, transform.childCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == shown);
        }
    }

    public void HideDecorations()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
