/*
 * Acts as a trigger zone for objects tagged Player. On entry it stops the player's movement, adds
 * lines to the player's speech list, and then destroys itself so it fires only once. A final-text
 * zone picks one fixed line from the number of active UI commands and the game manager's all-done
 * check. Any other zone adds its own messages in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class TextArea : MonoBehaviour
{
    public List<string> messages;
    public bool finalText = false;
    // Start is called before the first frame update
    void Start()
    {                
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            if(finalText)
            {
                GameManager.instance.player.rb.velocity = new Vector2(0, 0);
                // With fewer than five active commands, the first line is added; otherwise the
                // second line is added.
                if (UIManager.uIInstance.activeCommands.Count < 5)
                {
                    GameManager.instance.player.stringToSay.Add("A dead boss? I don’t have the knowledge to fix this, I don’t even want to do it but… let’s see if I find something behind");
                }
                else
                    if (!GameManager.instance.CheckAllDone())
                    {
                        GameManager.instance.player.stringToSay.Add("A dead boss is the most useless thing in this whole game, and it is FULL of useless things!");
                    }
                    else
                        GameManager.instance.player.stringToSay.Add("A dead boss is the most useless thing in this whole game, and it is FULL of useless things!");
                Destroy(gameObject);
            }
            else
            {
                GameManager.instance.player.rb.velocity = new Vector2(0, 0);
                for (int i = 0; i < messages.Count; i++)
                {
                    GameManager.instance.player.stringToSay.Add(messages[i]);
                }
                Destroy(gameObject);
            }
        }
    }

    
}
