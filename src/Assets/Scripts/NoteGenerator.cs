using UnityEngine;

public class NoteGenerator : MonoBehaviour
{
    public GameObject spawnNote;
    public float mincd;
    public float maxcd;
    public float timeToSpawn;
    public float spawnTime;

    // Start is called before the first frame update
    void Start()
    {
        spawnTime = Random.Range(mincd, maxcd);
    }

    // Update is called once per frame
    void Update()
    {
        // Time accumulates until the randomly drawn interval is reached.
        if (timeToSpawn < spawnTime)
        {
            timeToSpawn += Time.deltaTime;
        }

        else if (timeToSpawn >= spawnTime)
        {
            Spawn();
        }
    }

    /// <summary>
    /// Resets the timer and draws a new interval in the mincd to maxcd range after each note.
    /// </summary>
    public void Spawn()
    {
        Instantiate(spawnNote, transform.position, Quaternion.identity);
        timeToSpawn = 0;
        spawnTime = Random.Range(mincd, maxcd);
    }
}
