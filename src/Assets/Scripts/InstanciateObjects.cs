using UnityEngine;

public class InstanciateObjects : MonoBehaviour
{
    PlayerController player;
    public float position;
    // Start is called before the first frame update
    void Start()
    {
        player = GameManager.instance.player;
    }
    // Update is called once per frame
    void Update()
    {
        // The object destroys itself on its first Update, so it lasts a single frame.
        Destroy(gameObject);
    }
}
