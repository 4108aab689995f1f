/*
 * Streams the level along z. When the newest scene is fewer than countScenePreInit scene lengths
 * ahead, one random prefab from the stage matching the player's distance is placed in the next
 * slot. Queued scenes more than 25 units behind the player are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 

public class TraceCreator : MonoBehaviour
{
    private GameObject player;

	[Header("SCENES")]
	public float sceneDistance;
	private int sceneCreated;

	public GameObject[] stage1;
	public int stage1End;

	public GameObject[] stage2;
	public int stage2End;

	public GameObject[] stage3;
	public int stage3End;

	public GameObject[] stage4;
	public int stage4End;

	public GameObject[] stage5;
	public int stage5End;

    public GameObject[] stage6;
    public int stage6End;

	private float posLastInstance;

	public int countScenePreInit = 4;

    private Queue<GameObject> activeScenes = new Queue<GameObject>();

	void Start()
	{
        player = GameObject.Find("Player");
    }

    void Update()
	{
        if (player == null) return;

		// Example: sceneDistance 50, countScenePreInit 4, four scenes with the last at z 200,
		// player at z 10: 190 < 200, so the next scene goes at z 50 + 4 * 50 = 250. Only one scene
		// is added per frame.
		if ((posLastInstance - player.transform.position.z) < sceneDistance * countScenePreInit)
		{
			Vector3 resPos = new Vector3(0, 0, sceneDistance + (sceneCreated * sceneDistance));
			GameObject currentScene = null;

			// Stage limits are stageNEnd * 25 along z; for example, stage1End 10 keeps stage 1
			// prefabs until z 250.
			if (player.transform.position.z >= stage5End * 25)
				currentScene = Instantiate(stage6[Random.Range(0, stage6.Length)], resPos, Quaternion.identity);
			else
				if(player.transform.position.z >= stage4End * 25 && player.transform.position.z < stage6End * 25)
					currentScene = Instantiate(stage5[Random.Range(0, stage5.Length)], resPos, Quaternion.identity);
			else
				if(player.transform.position.z >= stage3End * 25 && player.transform.position.z < stage5End * 25)
					currentScene = Instantiate(stage4[Random.Range(0, stage4.Length)], resPos, Quaternion.identity);
			else
				if(player.transform.position.z >= stage2End * 25 && player.transform.position.z < stage3End * 25)
					currentScene = Instantiate(stage3[Random.Range(0, stage3.Length)], resPos, Quaternion.identity);
			else
				if(player.transform.position.z >= stage1End * 25 && player.transform.position.z < stage2End * 25)
					currentScene = Instantiate(stage2[Random.Range(0, stage2.Length)], resPos, Quaternion.identity);
			else
				if(player.transform.position.z < stage1End * 25)
					currentScene = Instantiate(stage1[Random.Range(0, stage1.Length)], resPos, Quaternion.identity);

			// When no branch matches, nothing advances and the check repeats next frame.
			if(currentScene)
			{
				posLastInstance = resPos.z;
				sceneCreated++;
				activeScenes.Enqueue(currentScene);
			}
		}

		for (int i = 0; i < activeScenes.Count; i++)
		{
			// Only the queue head is tested, which relies on scenes being enqueued in increasing z
			// order.
			if (player.transform.position.z - activeScenes.Peek().transform.position.z > 25)
				Destroy(activeScenes.Dequeue());
		}
	}

    public void NullVariables()
    {
        // Spawned scenes are not removed here; DestroyAllScenes removes them and also resets both
        // counters.
        posLastInstance = 0;
        sceneCreated = 0;
    }

    public void DestroyAllScenes()
    {
        while (activeScenes.Count > 0)
            Destroy(activeScenes.Dequeue());
        posLastInstance = 0;
        sceneCreated = 0;
    }

    public void SetPlayer(GameObject pl)
    {
        player = pl;
    }
}
