using UnityEngine;

/// <summary>
/// Spawns one copy of the player's playerCopy prefab on its first Update.
/// </summary>
public class Cavia : MonoBehaviour
{
    private GameObject player;
    private Vector3 newScale;
    private Quaternion rotation;
    private Rigidbody rigidbody;
    private Vector3 direction;
    private bool isAlive;
    private bool copied;

    // Start is called before the first frame update
    void Start()
    {
        player = GameManager.instance.player.playerCopy;
        rigidbody = GetComponent<Rigidbody>();
        newScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        ChangeBossState(BossState.Guard);

        // The scale captured in Start is reapplied every frame, which overrides any other change
        // to localScale.
        transform.localScale = newScale;

        //One copy, not one a frame
        if (!copied)
        {
            Instantiate(player, transform.position, Quaternion.identity);
            copied = true;
        }

        rigidbody.AddForce(direction);
    }

    private void ChangeBossState(BossState newState)
    {

    }
}
