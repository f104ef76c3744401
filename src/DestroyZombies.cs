using UnityEngine;

public class DestroyZombies : MonoBehaviour
{
    public float distanceToDestroyAfter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < distanceToDestroyAfter)
        {
            Destroy(gameObject);
        }
    }
}
