/*
 * Spawns random cat prefabs just outside a random screen edge and keeps their Cat components in a
 * list. CatSpawner counts spawnTimer down by frame time. When the timer runs out, it picks a new
 * interval between spawnTimerSet and twice that and spawns one cat. RemoveCatSpawn takes a given
 * cat out of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSpawner : MonoBehaviour 
{
	public GameObject[] catSpawns;
	private Cat[] catsToRemove;
	private List<Cat> currentCatSpawns = new List<Cat>();
	
	public float spawnTimerSet = 2.0f;
	private float spawnTimer;
	
	public Camera gameCamera;
	
	public Vector3 catSpawnOffSet = Vector3.zero;
	
	
	private void CatSpawner()
	{
		if (spawnTimer > 0.0f)
		{
			spawnTimer -= Time.deltaTime;
		}
		else
		{
			spawnTimer = Random.Range(spawnTimerSet, spawnTimerSet*2.0f);
			SpawnNewCat();
		}
	}
	
	
	private void SpawnNewCat()
	{	
		int randomShape = Random.Range(0, catSpawns.Length);	
		// The integer upper bound is exclusive, so this gives 0 to 3, one value for each
		// SpawnPosition.
		int randomSpawnPos = Random.Range(0, 4);
		
		SpawnPosition randomPos = (SpawnPosition)randomSpawnPos;		

		float x = 0.0f; 
		float y = 0.0f;
		
		switch (randomPos)
		{
			case SpawnPosition.ScreenLeft:
			// The offset pushes the spawn past the edge; for example, on the right edge, a width
			// of 800 and offset x 50 give x = 850.
			x = 0.0f - catSpawnOffSet.x;
			y = Random.Range(0, Screen.height);
			break;
			
			
			case SpawnPosition.ScreenRight:
			x = Screen.width + catSpawnOffSet.x;
			y = Random.Range(0, Screen.height);
			break;
			
			case SpawnPosition.ScreenUp:
			x = Random.Range(0, Screen.width);
			y = Screen.height + catSpawnOffSet.y;
			break;
			
			case SpawnPosition.ScreenDown:
			x = Random.Range(0, Screen.width);
			y = 0.0f - catSpawnOffSet.y;
			break;
		}
		
		// The depth of 100 is used only for the screen-to-world conversion; the spawn's z comes
		// from catSpawnOffSet.z.
		Vector3 worldPos = gameCamera.ScreenToWorldPoint(new Vector3(x, y, 100.0f));
		
		GameObject newObj = Instantiate(catSpawns[randomShape], new Vector3(worldPos.x, worldPos.y, catSpawnOffSet.z), transform.rotation) as GameObject;
		Cat cat = newObj.GetComponent<Cat>();
		currentCatSpawns.Add(cat);
	}
	
	
	public enum SpawnPosition
	{
		ScreenLeft,
		ScreenRight,
		ScreenUp,
		ScreenDown
	}
	
	
	
	public void RemoveCatSpawn(Cat cat)
	{
		for (int i=0;i<currentCatSpawns.Count;i++)
		{
			if (currentCatSpawns[i] == cat)
			{
				currentCatSpawns.RemoveAt(i);
			}
		}
	}	
}
