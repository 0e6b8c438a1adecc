using UnityEngine;

public class Roll_Wheels : MonoBehaviour
{
    public float rotationSpeed; // 回転速度

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Dividing by the mesh height makes taller children turn fewer degrees, so all
            // children roll at a similar surface speed. A height of 10 with speed 5 gives 0.5
            // degrees per second. Each child needs a MeshFilter.
            var size = transform.GetChild(i).GetComponent<MeshFilter>().mesh.bounds.size.y;
            var setRotationSpeed = rotationSpeed / size;

            transform.GetChild(i).transform.Rotate(setRotationSpeed * Time.deltaTime, 0, 0);
        }
    }
}
