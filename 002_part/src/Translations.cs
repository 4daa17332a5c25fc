/*
 * Fixed English captions for victory and defeat results.
 */
using UnityEngine;

public static class Translations 
{
	public const string victory = "Victory!";
	public const string defeat = "Defeat";

	
}
