using UnityEngine;

public class BackgroundMover : MonoBehaviour
{
	public float ratio;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only x follows the camera, scaled by ratio. Example: ratio 0.5 with the camera at x 10
		// puts the background at x 5.
		Camera mainCamera = Camera.main;
		Vector3 tempPos = transform.position;
		tempPos.x = mainCamera.transform.position.x * ratio;
		transform.position = tempPos;
	}
}

public class Backgrounds : MonoBehaviour
{
	public GameObject[] backgroundPrefabs;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
