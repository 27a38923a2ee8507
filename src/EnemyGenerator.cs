/*
 * Spawns enemies on a timer. After a random 3 to 5 second wait, it picks a random number of
 * distinct spawn points and places a randomly chosen prefab at each one. It reuses pooled
 * instances before it instantiates new ones. Awake publishes the singleton. Start must build one
 * pool per prefab before the Generate coroutine reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EnemyGenerator : MonoBehaviour
{
    private static EnemyGenerator _instance;
    public static EnemyGenerator Instance
    {
        get { return _instance; }
    }
    private float minTimeSpawn = 3.0f;
    private float maxTimeSpawn = 5.0f;
    private int minEnemySpawn = 0;
    private int maxEnemySpawn = 2;
    [SerializeField]
    private GameObject[] enemyPrefabs;
    private GameObject  enemyPrefab;
    private int prefabIndex;
    [SerializeField]
    private Transform[] generatePoints;

    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

    private List<GameObject>[] enemyPools;

    void Start()
    {
            
            enemyPools = new List<GameObject>[enemyPrefabs.Length];
            for (int i = 0; i < enemyPools.Length; i++)
            {
                enemyPools[i] = new List<GameObject>();
            }
            

       StartCoroutine(Generate());
    }

    IEnumerator Generate()
    {
        // The loop checks the object's active state only once per pass, before each wait.
        while (this.gameObject != null && this.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(minTimeSpawn, maxTimeSpawn));
            // Ends the coroutine when there are no prefabs to pick from.
            if (enemyPrefabs.Length < 1)
            {
                yield break;
            }
            // The integer Random.Range excludes its maximum, so the +1 yields 0 to 2 enemies.
            // GetRandomIndexes then caps that count at the number of spawn points.
            int[] randomSpawnIndexes = GetRandomIndexes(generatePoints.Length, UnityEngine.Random.Range(minEnemySpawn, maxEnemySpawn + 1));
                       
            foreach(int spawnIndex in randomSpawnIndexes){
                prefabIndex = UnityEngine.Random.Range(0, enemyPrefabs.Length);
                enemyPrefab = enemyPrefabs[prefabIndex];
                GenerateAtPosition(prefabIndex, generatePoints[spawnIndex].position);
            }                        
        }
    }

    
    void GenerateAtPosition(int enemyPrefabIndex, Vector3 generatePoint)
    {

        GameObject enemy;
        if (enemyPools[enemyPrefabIndex].Count > 0)
        {
            // Takes the front instance of the matching pool and removes it, so the same object is
            // not handed out twice.
            enemy = enemyPools[enemyPrefabIndex][0];
            enemyPools[enemyPrefabIndex].RemoveAt(0);
        }
        else
        {
            enemy = Instantiate(enemyPrefabs[enemyPrefabIndex]) as GameObject;
        }
        enemy.transform.position = generatePoint;        
        // DontRequireReceiver lets enemies without an Init method spawn without an error.
        enemy.SendMessage ("Init", SendMessageOptions.DontRequireReceiver);
    }
        
    public void AddEnemyToPool(GameObject enemyObj)
    {
    }

    /// <summary>
    /// Draws indexes without replacement by removing each pick from the candidate list. For
    /// example, with length 4 and numberOfRandom 6, the result has 4 distinct indexes from 0 to 3.
    /// </summary>
    private int[] GetRandomIndexes(int length, int numberOfRandom)
    {
        List<int> indexes = new List<int>();
        for (int i = 0; i < length; i++)
        {
            indexes.Add(i);
        }
        int[] randomSpawnIndexes = new int[ numberOfRandom <= length ? numberOfRandom : length];
        int randomIndex;
        for (int i = 0; i < randomSpawnIndexes.Length; i++)
        {
            randomIndex = UnityEngine.Random.Range(0, indexes.Count);
            randomSpawnIndexes[i] = indexes[randomIndex];
            indexes.RemoveAt(randomIndex);
        }
        return randomSpawnIndexes;
    }
}
