/*
 * At scene start, fades a full-screen panel from opaque black to clear. After a pause, it spawns
 * the shared particle prefab at the player's position and then turns the player back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spawn : MonoBehaviour
{

    public Image panel;

    private void Start()
    {
        StartCoroutine("BackFromBlack");
    }

    private void Update()
    {

    }

    public IEnumerator BackFromBlack()
    {
        // Counts from 100 down to 0 in 0.1 s steps, so the fade runs about ten seconds.
        for (int i = 100; i >= 0; i--)
        {
            float percentage = i / 100f;
            percentage = Mathf.Clamp01(percentage);
            panel.color = new Color(0, 0, 0, percentage);                        
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(3f);
        Instantiate(GameManager.instance.particle, GameManager.instance.player.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1f);
        GameManager.instance.player.gameObject.SetActive(true);        
    }
}
