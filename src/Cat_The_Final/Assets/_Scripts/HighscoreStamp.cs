/*
 * Animates a high score stamp each time it is enabled. The stamp is reset to its stored position,
 * shown with one of ten phrases and tweened in with a random tilt and a small random offset. Its
 * transform is restored on disable. A master stamp picks its own phrase and a different one for
 * its linked partner stamp.
 */
using UnityEngine;

public class HighscoreStamp : MonoBehaviour 
{
	public bool masterStamp;
	public HighscoreStamp highscoreStamp;
	
	private string[] stampText = 
	{"such\npro", "aw\nyiss","win\nwin", "too\ngood", "top\nstuff", 
	"on\nfire", "wow","super\nstar", "work\nit", "purr-\nfect"};
	
	private int textIndex;
	private int altIndex;
	
	private AudioController audioController;
	public int stampAudio = 0;
	
	public tk2dTextMesh text;
	public float positionOffSet = 0.3f;
	public float rotationOffset = 0.3f;
	
	Vector3 position;
	Vector3 scale;
	Quaternion rotation;
	
	private InterfaceTweenRotateBy tweenRotateBy;
	private InterfaceTweenMove tweenMove;
	private InterfaceTweenScale tweenScale;
	
	void Awake()
	{
		position = transform.localPosition;
		scale = transform.localScale;
		rotation = transform.rotation;
	}

	void OnEnable()
	{
		if (audioController == null)
		{	
			audioController = AudioController.instance;
		}
		
		if (tweenRotateBy == null)
		{
			tweenRotateBy = GetComponent<InterfaceTweenRotateBy>();
		}
		
		if (tweenMove == null)
		{
			tweenMove = GetComponent<InterfaceTweenMove>();			
		}
		
		if (tweenScale == null)
		{
			tweenScale = GetComponent<InterfaceTweenScale>();	
		}
		
		if(masterStamp)
		{
			//Text
			textIndex = Random.Range(0, stampText.Length);
			
			altIndex = Random.Range(0, stampText.Length);
			
			// Keeps the two phrases distinct: a clash moves altIndex forward by one, wrapping 9 to
			// 0.
			if(altIndex == textIndex)
			{
				altIndex++;
				
				if(altIndex >= stampText.Length)
				{
					altIndex = 0;
				}
			}
			
			// The partner reads this value only in its own OnEnable, so it must be enabled after
			// the master for the phrase to apply.
			highscoreStamp.textIndex = altIndex;
		}
		
		//Reset position
		transform.localPosition = position;
		
		//Text
		text.text = stampText[textIndex];
		
		//Rotation
		tweenRotateBy.tweenIn_rotation = new Vector3(0.0f, 0.0f, Random.Range(-rotationOffset, rotationOffset));
		tweenRotateBy.TweenIn();
		
		//Position
		tweenMove.tweenIn_Position = new Vector3(transform.localPosition.x + Random.Range(0.0f, positionOffSet),
		transform.localPosition.y + Random.Range(0.0f, positionOffSet), transform.localPosition.z);
		tweenMove.TweenIn();
		
		tweenScale.TweenIn();
	}
	
	void OnDisable()
	{
		transform.localPosition = position;
		transform.localScale = scale;
		transform.rotation = rotation;
	}
	
	public void StampLanded()
	{
		// Only the values 1 and 2 play a sound; any other value leaves the landing silent.
		if(stampAudio == 1)
		{
			audioController.stamp01.Play();
		}else if (stampAudio == 2)
		{
			audioController.stamp02.Play();
		}
	}
}
