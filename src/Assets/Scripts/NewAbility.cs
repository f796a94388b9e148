using System.Collections.Generic;
using UnityEngine;

public class NewAbility : MonoBehaviour
{
    public List<string> message;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stops the player, unlocks the next fix in UI order and queues the messages. The pickup then
    /// destroys itself so it fires only once.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            GameManager.instance.player.rb.velocity = new Vector2(0, 0);

            GameManager.instance.player.AddNewFix();

            for (int i = 0; i < message.Count; i++)
            {
                GameManager.instance.player.stringToSay.Add(message[i]);
            }
            Destroy(gameObject);
        }
    }
}
