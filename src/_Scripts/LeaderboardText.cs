/*
 * Writes the same string into every text mesh in the array.
 */
using UnityEngine;

public class LeaderboardText : MonoBehaviour 
{	
	public tk2dTextMesh[] text;
	
	public void SetText(string newText)
	{
		for(int i = 0; i < text.Length; i++)
		{
			text[i].text = newText;
		}
	}
}
