using UnityEngine;

public class CameraController : MonoBehaviour {
    public Transform Player;
		
    public float m_speed = 0.3f;
    private Camera mycam;
    public float cameraSize;
		
    public void Start(){
        mycam = GetComponent<Camera>();
        mycam.orthographicSize = cameraSize;
    }




    // Update is called once per frame
    public void Update () {
        cameraSize = Screen.height / 100f / 1.1f;
        mycam.orthographicSize = cameraSize;
				
        // By default this moves 30% of the way each frame to the point 0.1 above and 8 behind the
        // player.
        if(Player) 
            transform.position = Vector3.Lerp(transform.position, Player.position + new Vector3(0, 0.1f, - 8), m_speed);
			
    }
}
