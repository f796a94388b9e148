/*
 * Pressure plates that show the open material while the player stands on them and the closed one
 * otherwise. A plate that has all five other plates assigned also controls the gate. The gate
 * opens when this plate and plates 2 and 3 are all pressed, or when plates 4, 5 and 6 are all
 * pressed. It closes 5 seconds after neither group is complete.
 */
using UnityEngine;

public class InstantiatePillar : MonoBehaviour
{
    public bool triggered;
    public float timer = 0;

    public MeshRenderer renderer;

    public InstantiatePillar pillar2;
    public InstantiatePillar pillar3;

    public InstantiatePillar pillar4;
    public InstantiatePillar pillar5;
    public InstantiatePillar pillar6;

    public GameObject gate;

    public Material open;
    public Material closed;


    // Start is called before the first frame update
    void Start()
    {
        TryGetComponent<MeshRenderer>(out renderer);
        if (renderer)
        {
            renderer.material = closed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer keeps running down and is reset to 5 on every frame a group is complete. This
        // keeps the gate open and delays its return until 5 seconds after release.
        timer -= Time.deltaTime;
        if (pillar2 != null && pillar3 != null && pillar4 != null && pillar5 != null && pillar6 != null)
        {
            if (triggered && pillar2.triggered && pillar3.triggered)
            {
                gate.SetActive(false);
                timer = 5;
            }
            else if(pillar4.triggered && pillar5.triggered && pillar6.triggered)
            {
                gate.SetActive(false);
                timer = 5;
            }
        }
        // Plates with no gate skip this step, so plain plates only switch their materials.
        if (timer <= 0 && gate != null)
        {
            gate.SetActive(true);
        }
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            triggered = true;
            if (renderer)
            {
                renderer.material = open;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            triggered = false;
            if (renderer)
            {
                renderer.material = closed;
            }
        }
    }
}
