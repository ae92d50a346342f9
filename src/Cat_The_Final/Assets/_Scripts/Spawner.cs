/*
 * Runs in-game spawning: while the game runs, a countdown spawns a cat beyond a random screen
 * edge, tracks it and raises the score. A distraction is placed in two stages a short delay apart,
 * and all tracked cats are pointed at it, as are cats spawned while it is running. Reset destroys
 * tracked cats and the distraction and restarts the countdown from the game's start time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spawner : MonoBehaviour 
{
	public static Spawner instance;
	private GameController gameController;
	private AudioController audioController;
	
	public GameObject[] catSpawns;
	/// <summary>
	/// Holds the cats spawned and not yet removed; Reset, DistractionSpawn and RemoveDistraction
	/// loop over it.
	/// </summary>
	private List<Cat> currentCatSpawns = new List<Cat>();
	private Cat[] catsToRemove;
	
	public GameObject preDistractionSpawn;
	/// <summary>
	/// PreDistractionSpawn chooses this position and DistractionSpawn reuses it, so the distraction
	/// appears where the pre-distraction effect played.
	/// </summary>
	private Vector3 spawnLocation;
	public GameObject[] distractionSpawns;
	private GameObject curDistractionObj;
	
	public float spawnTimerSet = 2.0f;
	private float spawnTimer;
	
	public Camera gameCamera;
	public Vector3 catSpawnOffSet = Vector3.zero;
	public Vector3 distractionSpawnOffSet = Vector3.zero;
	public Vector3 distractionSpawnOffsetAmount = Vector3.zero;
	private float preDelay = 0.2f;
	
	public enum SpawnPosition
	{
		ScreenLeft = 0,
		ScreenRight = 1,
		ScreenUp = 2,
		ScreenDown = 3
	}

	private SpawnPosition spawnPosition;


	public void Reset()
	{
		Debug.Log("Reset");
		
		// Copying to an array and swapping in a new list means the loop reads a fixed snapshot,
		// even if the list changes during RemoveCat.
		catsToRemove = currentCatSpawns.ToArray();
		currentCatSpawns = new List<Cat>();

		for (int i = 0; i < catsToRemove.Length; i++)
		{
			if(catsToRemove[i] != null)
			{
				catsToRemove[i].RemoveCat();
				Destroy(catsToRemove[i].gameObject);
			}
		}
		
		if (curDistractionObj != null)
		{
			Destroy(curDistractionObj);
		}
		
		// After a reset, the first cat waits the game's start time rather than spawnTimerSet.
		spawnTimer = gameController.gameStartTimeSet;
	}

	void Awake()
	{
		instance = this;
	}

	//Set up game
	void Start()
	{
		gameController = GameController.instance;
		
		audioController = AudioController.instance;
	}

	//Game loop.
	void Update()
	{
		if (gameController.gameRunning)
		{
			CatSpawner();
		}
	}
	
	
	//Spawn new cat after time is up.
	private void CatSpawner()
	{
		if (spawnTimer > 0)
		{
			spawnTimer -= Time.deltaTime;
		}else{
			// During a round the next cat follows after spawnTimerSet, 2 seconds by default;
			// during a distraction it follows after twice that, 4 seconds.
			if (gameController.roundRunning)
			{
				spawnTimer = spawnTimerSet;	
			}else if (gameController.distractionRunning)
			{
				spawnTimer = spawnTimerSet*2;	
			}
			SpawnNewCat();
		}	
	}
	
	//Create new cat object.
	private void SpawnNewCat()
	{
		int randomSpawn = Random.Range (0, catSpawns.Length);
		// Random.Range with int bounds excludes the upper bound, so this gives 0 to 3, one value
		// per SpawnPosition.
		int randomPosition = Random.Range(0, 4);
		spawnPosition = (SpawnPosition)randomPosition;
		
		float spawnX = 0;
		float spawnY = 0;
		
		switch (spawnPosition)
		{
			case SpawnPosition.ScreenLeft:
				spawnX = 0 - catSpawnOffSet.x;
				spawnY = Random.Range(0, Screen.height);
				break;
				
			case SpawnPosition.ScreenRight:
				spawnX = Screen.width + catSpawnOffSet.x;
				spawnY = Random.Range(0, Screen.height);
				break;
				
			case SpawnPosition.ScreenUp:
				spawnX = Random.Range(0, Screen.width);
				spawnY = Screen.height + catSpawnOffSet.y;
				break;				

			case SpawnPosition.ScreenDown:
				spawnX = Random.Range(0, Screen.width);
				spawnY = 0 - catSpawnOffSet.y;
				break;
		}
		
		// Depth 100 is the distance from the camera used for the conversion; only x and y are
		// kept, and z comes from catSpawnOffSet.z.
		Vector3 newSpawnPosition = gameCamera.ScreenToWorldPoint(new Vector3(spawnX, spawnY, 100));
		
		GameObject newSpawn = (GameObject)Instantiate(catSpawns[randomSpawn], 
		new Vector3 (newSpawnPosition.x, newSpawnPosition.y, catSpawnOffSet.z), transform.rotation);		
		
		audioController.newCat.Play();
		
		//Check if distraction is running.
		Cat catFunction = newSpawn.GetComponent<Cat>();
		currentCatSpawns.Add(catFunction);
		
		// Cats spawned while a distraction is up are pointed at it at once, matching what
		// DistractionSpawn does for cats that already exist.
		if (gameController.distractionRunning && curDistractionObj != null)
		{
			catFunction.Distraction(curDistractionObj);			
		}	

		gameController.IncreaseScore();
	}
	
	public void RemoveCatSpawn(Cat cat)
	{
		for (int i = 0; i < currentCatSpawns.Count; i++)
		{
			if (currentCatSpawns[i] == cat)
			{
				currentCatSpawns.RemoveAt(i);
				break;
			}
		}
	}
	
	//Play Pre distraction and the spawn distraction.
	public void RunDistractionSpawn()
	{
		StartCoroutine(RunDistraction());
	}
	
	//Run routine.
	private IEnumerator RunDistraction()
	{
		PreDistractionSpawn();
		// preDelay is 0.2 seconds, the gap between the pre-distraction effect and the distraction
		// itself.
		yield return new WaitForSeconds(preDelay);
		DistractionSpawn();
	}
	
	//Play Pre Distraction ..
	public void PreDistractionSpawn()
	{

		int randomPosition = Random.Range(0, 4);
		spawnPosition = (SpawnPosition)randomPosition;

		float spawnX = 0;
		float spawnY = 0;
		
		// xOffset is a fraction of screen height and yOffset a fraction of width; with height 768,
		// offset x 0.1 and amount x 0.1, xOffset falls between 76.8 and 153.6 pixels in from the
		// edge.
		float xOffset = Screen.height * distractionSpawnOffSet.x;
		xOffset = Random.Range(xOffset, xOffset + (Screen.height * distractionSpawnOffsetAmount.x));
		
		float yOffset = Screen.width * distractionSpawnOffSet.y;
		yOffset = Random.Range(yOffset, yOffset + (Screen.width * distractionSpawnOffsetAmount.y));
		
		switch (spawnPosition)
		{
				
			case SpawnPosition.ScreenLeft:
				spawnX = 0 + xOffset;
				// The position along the edge stays distractionSpawnOffSet.x of the height away
				// from both the top and the bottom.
				spawnY = Random.Range(Screen.height * distractionSpawnOffSet.x, 
				Screen.height * (1.0f - distractionSpawnOffSet.x));				
				break;
				
			case SpawnPosition.ScreenRight:
				spawnX = Screen.width - xOffset;
				spawnY = Random.Range(Screen.height * distractionSpawnOffSet.x, 
				Screen.height * (1.0f - distractionSpawnOffSet.x));
				break;
				
			case SpawnPosition.ScreenUp:
				spawnX = Random.Range(Screen.width  * distractionSpawnOffSet.y, 
				Screen.width * (1.0f - distractionSpawnOffSet.y));
				spawnY = Screen.height - yOffset;
				break;				
				
			case SpawnPosition.ScreenDown:
				spawnX = Random.Range(Screen.width  * distractionSpawnOffSet.y, 
				Screen.width * (1.0f - distractionSpawnOffSet.y));
				spawnY = 0 + yOffset;
				break;
		}
		
		spawnLocation = gameCamera.ScreenToWorldPoint(new Vector3(spawnX, spawnY, 100));
		// z is overwritten so the depth comes from distractionSpawnOffSet.z, not from the camera
		// conversion.
		spawnLocation.z = distractionSpawnOffSet.z;
		
		Instantiate(preDistractionSpawn, 
		new Vector3 (spawnLocation.x, spawnLocation.y, spawnLocation.z), transform.rotation);		
		
		audioController.gameBreakLand.Play();
	}

	//Spawns a new distraction.
	public void DistractionSpawn()
	{
		int randomSpawn = Random.Range (0, distractionSpawns.Length);
		
		GameObject newSpawn = (GameObject)Instantiate(distractionSpawns[randomSpawn], 
		new Vector3 (spawnLocation.x, spawnLocation.y, spawnLocation.z), transform.rotation);	
		
		audioController.gameBreak.Play();
		
		// The distraction is stored so Reset and RemoveDistraction can reach it and later spawns
		// can be pointed at it.
		curDistractionObj = newSpawn;
		
		for(int i = 0; i < currentCatSpawns.Count; i++)
		{
			currentCatSpawns[i].Distraction(curDistractionObj);
		}	
	}
	
	//Call distraction destroy call, call from external class.
	public void RemoveDistraction()
	{
		if(curDistractionObj != null)
		{
			for(int i = 0; i < currentCatSpawns.Count; i++)
			{
				currentCatSpawns[i].DistractionRemoved();
			}
			
			// The distraction is asked to fade out rather than destroyed here, and the field is
			// not cleared.
			curDistractionObj.SendMessage("FadeOutDistraction");
		}
	}
}
