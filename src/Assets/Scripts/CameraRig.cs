using UnityEngine;

public class CameraRig : MonoBehaviour
{
    public Camera cam;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // z stays at -10 so the camera remains in front of the 2D plane while it tracks the
        // player's x and y every frame.
        cam.gameObject.transform.position = new Vector3(GameManager.instance.player.transform.position.x, GameManager.instance.player.transform.position.y, -10);
    }
}
