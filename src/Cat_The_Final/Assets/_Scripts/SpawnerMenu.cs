/*
 * Sends cats across the menu screen: after a first wait of 4 seconds, and then after random waits,
 * it spawns a cat just outside a random edge and gives it a target beyond the opposite edge.
 * Spawned objects stay tracked until RemoveCatSpawn destroys one, or until RemoveSpawner tells all
 * remaining ones to fade out and deactivates the spawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerMenu : MonoBehaviour 
{
	public static SpawnerMenu instance;
	public Camera gameCamera;
	
	public GameObject[] catSpawns;
	private List<GameObject> currentCatSpawns = new List<GameObject>();
	private GameObject[] catsToRemove;
	
	public float spawnTimerSet = 2.0f;
	private float spawnTimer;
	
	public Vector3 catSpawnOffSet;
	
	public enum SpawnPosition
	{
		ScreenLeft = 0,
		ScreenRight = 1,
		ScreenUp = 2,
		ScreenDown = 3
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		spawnTimer = 4.0f;	
	}
	
	public void RemoveSpawner()
	{
		catsToRemove = currentCatSpawns.ToArray();
		
		for (int i = 0; i < catsToRemove.Length; i++)
		{
			if (catsToRemove[i] != null)
			{
				// Tracked cats get a fade-out message instead of being destroyed directly.
				catsToRemove[i].SendMessage("FadeOutDestroy");
			}
		}
		
		// Deactivating the object stops Update, so no more cats spawn.
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if (spawnTimer > 0)
		{
			spawnTimer -= Time.deltaTime;
		}else{
			// With the default of 2 seconds, the next wait is random between 2 and 5 seconds.
			spawnTimer = Random.Range(spawnTimerSet, spawnTimerSet * 2.5f);	
			SpawnNewCat();
		}	
	}
	
	//Create new cat object.
	private void SpawnNewCat()
	{
		int randomSpawn = Random.Range (0, catSpawns.Length);
		int randomPosition = Random.Range(0, 4);
		SpawnPosition spawnPosition = (SpawnPosition)randomPosition;
		
		float spawnX = 0;
		float spawnY = 0;
		Vector3 posTarget = Vector3.zero;
		
		switch (spawnPosition)
		{
			case SpawnPosition.ScreenLeft:
				spawnX = 0 - catSpawnOffSet.x;
				spawnY = Random.Range(0, Screen.height);
				
				// The target sits on the opposite edge at a new random height, so the cat crosses
				// the screen, often at an angle.
				posTarget.x = Screen.width + catSpawnOffSet.x;
				posTarget.y = Random.Range(0, Screen.height);
				break;
				
			case SpawnPosition.ScreenRight:
				spawnX = Screen.width + catSpawnOffSet.x;
				spawnY = Random.Range(0, Screen.height);
				
				posTarget.x = 0 - catSpawnOffSet.x;
				posTarget.y = Random.Range(0, Screen.height);
				break;
				
			case SpawnPosition.ScreenUp:
				spawnX = Random.Range(0, Screen.width);
				spawnY = Screen.height + catSpawnOffSet.y;
				
				posTarget.x = Random.Range(0, Screen.width);
				posTarget.y = 0 - catSpawnOffSet.y;
				break;				

			case SpawnPosition.ScreenDown:
				spawnX = Random.Range(0, Screen.width);
				spawnY = 0 - catSpawnOffSet.y;
				
				posTarget.x = Random.Range(0, Screen.width);
				posTarget.y = Screen.height + catSpawnOffSet.y;
				break;
		}
		
		Vector3 newSpawnPosition = gameCamera.ScreenToWorldPoint(new Vector3(spawnX, spawnY, 100));
		// The screen point here has z 0, unlike the spawn point's 100, and the result's z is then
		// replaced by catSpawnOffSet.z.
		posTarget = gameCamera.ScreenToWorldPoint(new Vector3(posTarget.x, posTarget.y));
		posTarget.z = catSpawnOffSet.z;
		
		GameObject newSpawn = (GameObject)Instantiate(catSpawns[randomSpawn], 
		new Vector3 (newSpawnPosition.x, newSpawnPosition.y, catSpawnOffSet.z), transform.rotation);		
		
		CatMenu catMenu = newSpawn.GetComponent<CatMenu>();
		catMenu.SetTarget(posTarget);
		
		currentCatSpawns.Add(newSpawn);
	}
	
	public void RemoveCatSpawn(GameObject cat)
	{
		for (int i = 0; i < currentCatSpawns.Count; i++)
		{
			if (currentCatSpawns[i] == cat)
			{
				currentCatSpawns.RemoveAt(i);
				// Only objects found in the list are destroyed; an object that is not tracked is
				// left alone.
				Destroy(cat);
				break;
			}
		}
	}
}
