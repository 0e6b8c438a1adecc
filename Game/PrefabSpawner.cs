/*
 * Instantiates the prefab at a random point in a box of size spawnArea centred on this transform,
 * using this transform's rotation or none. The box is drawn in the editor as a green wire cube.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
    public GameObject prefab;
    public Vector3 spawnArea;
    public bool useParentRotation = true; // 親の回転を使用するかどうか

    void Start()
    {

    }

    public void SpawnPrefab()
    {
        // Each axis spans half the size on either side; for example, spawnArea.x of 4 gives x from
        // -2 to 2. The box does not rotate with the transform.
        Vector3 randomPosition = new Vector3(
            Random.Range(-spawnArea.x / 2, spawnArea.x / 2),
            Random.Range(-spawnArea.y / 2, spawnArea.y / 2),
            Random.Range(-spawnArea.z / 2, spawnArea.z / 2)
        );

        randomPosition += transform.position;

        Quaternion spawnRotation = useParentRotation ? transform.rotation : Quaternion.identity;

        Instantiate(prefab, randomPosition, spawnRotation);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, spawnArea);
    }
}
