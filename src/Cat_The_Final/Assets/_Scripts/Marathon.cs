/*
 * Counts button presses down from pressCountSet; with the default of 3, every third press plays
 * the frog blast sound and refills the count.
 */
using UnityEngine;

public class Marathon : MonoBehaviour 
{
	private AudioController audioController;
	private int pressCount;
	public int pressCountSet = 3;
	
	void Awake()
	{
		pressCount = pressCountSet;
	}
	
	void Start()
	{
		tag = "GameOverInterface";
		audioController = AudioController.instance;
	}
	
	public void ButtonPress()
	{
		pressCount--;
		if (pressCount <= 0)
		{
			pressCount = pressCountSet;
			audioController.frogBlast.Play();
		}
	}
}
