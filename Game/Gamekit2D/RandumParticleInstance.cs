/*
 * Spawns one prefab picked at random from explosion near this object, with random jitter in
 * position and rotation on each axis. nInstance repeats that N times, and m_HitEffect keeps only
 * the latest clone.
 */
using UnityEngine;

namespace Gamekit2D
{
    public class RandumParticleInstance : MonoBehaviour
    {
        public GameObject[] explosion;

        int number;
        protected GameObject m_HitEffect;
        public Vector2 centreOffset = new Vector2(0, 0);
        public int RlangeX;
        public int RlangeY;
        public int RlangeZ;

        public int RotateX;
        public int RotateY;
        public int RotateZ;
        public void Start()
        {
        }

        public void InstanceRandumObject()
        {
            // The int overload excludes its max, so the index runs from 0 to Length-1, and
            // explosion needs at least one entry.
            number = Random.Range(0,explosion.Length);
            

            // Both arguments are ints, so each offset is a whole number with the max excluded:
            // RlangeX 2 gives -2, -1, 0 or 1.
            float Rx = Random.Range(-RlangeX, RlangeX);
            float Ry = Random.Range(-RlangeY, RlangeY);
            float Rz = Random.Range(-RlangeZ, RlangeZ);

            m_HitEffect = Instantiate(explosion[number]);
            m_HitEffect.transform.position = transform.position + (Vector3)centreOffset + new Vector3(Rx, Ry, Rz);

            // The same int rule applies to these rotation angles, in degrees.
            float TRx = Random.Range(-RotateX, RotateX);
            float TRy = Random.Range(-RotateY, RotateY);
            float TRz = Random.Range(-RotateZ, RotateZ);
            m_HitEffect.transform.Rotate(new Vector3(TRx, TRy, TRz));

            m_HitEffect.SetActive(true);
        }

        public void nInstance(int N)
        {
            for (int i = 0; i < N; i++)
            {
                InstanceRandumObject();
            }
        }
    }
}
