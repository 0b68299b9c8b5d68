using UnityEngine;

public class Core : MonoBehaviour {
	public static Core instance;
	public GameObject player;
	public bool isPaused = false;

    void Awake()
	{
		// Other scripts read this static; if several Core objects exist, the last one to wake
		// wins.
		instance = this;
	}

	// Start is called before the first frame update
	void Start()
    {
	}

    // Update is called once per frame
    void Update()
    {
		
    }
}
