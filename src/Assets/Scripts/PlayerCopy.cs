using UnityEngine;

public class PlayerCopy : MonoBehaviour
{
    private float timer;
    public float lifeTime = 10f;

    // Start is called before the first frame update
    void Start()
    {
        timer = lifeTime;
    }

    // Update is called once per frame
    void Update()
    {
        // The copy destroys itself lifeTime seconds after Start, which is 10 by default.
        timer -= Time.deltaTime;

        if(timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
