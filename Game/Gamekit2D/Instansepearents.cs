/*
 * Clones prefabObject on demand and attaches the clone under parentObject. Start does nothing, so
 * cloning happens only when InstanseOnpearent is called.
 */
using UnityEngine;

namespace Gamekit2D
{
    public class Instansepearents : MonoBehaviour
    {
        [SerializeField]
        public GameObject characterPre;  // 抽選キャラ
        GameObject character;
        [SerializeField]
        public GameObject parentObject;  // 親オブジェクト

        public GameObject childPrefab;  // 生成するプレハブ

        public GameObject prefabObject;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        public void InstanseOnpearent()
        {

            // The clone keeps the prefab's position and rotation, and assigning transform.parent
            // below preserves that world pose.
            GameObject childObject = Instantiate(prefabObject);

            // 親子付け
            childObject.transform.parent = parentObject.transform;
        }
        
    }
}
