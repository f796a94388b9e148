using UnityEngine;

public class Cavia : MonoBehaviour
{
    private GameObject player;
    private Vector3 newScale;
    private Quaternion rotation;
    private Rigidbody rigidbody;
    private Vector3 direction;
    private bool isAlive;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ChangeBossState(BossState.Guard);

        transform.localScale = newScale;

        Instantiate(player, transform.position, Quaternion.identity);

        rigidbody.AddForce(direction);
    }

    private void ChangeBossState(BossState newState)
    {

    }
}
