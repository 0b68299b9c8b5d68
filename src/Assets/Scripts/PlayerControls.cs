/*
 * Cycles world gravity through six modes, rotating the player root and writing a row of "v"
 * characters to a UI label to show the current mode. Start records the gravity strength once.
 * Every later mode change rebuilds the gravity vector from that stored magnitude.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControls : MonoBehaviour
{
    public int vCount;
    public GameObject playerRootObject;
    public float baseGravity;

    public Text vbox;

    // Start is called before the first frame update
    void Start()
    {
        // Only the magnitude is kept, so each mode can point the same strength in a new direction.
        baseGravity = Physics2D.gravity.magnitude;
        AssumeGravity(vCount);
    }

    // Update is called once per frame
    void Update()
    {
		if (Core.instance.isPaused) return;
        // Debug override
        if (Input.GetKeyDown(KeyCode.V))
        {
            AssumeGravity(vCount + 1);
        }
    }

    void AssumeGravity(int newMode)
    {
        Quaternion newRot = playerRootObject.transform.rotation;
        Vector2 newGrav = Physics2D.gravity;

        // Wraps the mode into 0 to 5; for example, pressing V at mode 5 asks for 6, which becomes
        // 0 (gravity pointing down).
        while (newMode >= 6)
        {
            newMode -= 6;
        }

        vCount = newMode;

        switch (newMode)
        {
            case 0:
                newRot = Quaternion.identity;
                newGrav = new Vector2(0f, -baseGravity);
                break;
            case 1:
                newRot = Quaternion.Euler(0f, 0f, 180f);
                newGrav = new Vector2(0f, baseGravity);
                break;
            case 2:
                newRot = Quaternion.Euler(0f, 0f, 90f);
                newGrav = new Vector2(baseGravity, 0f);
                break;
            case 3:
                newRot = Quaternion.Euler(0f, 0f, 270f);
                newGrav = new Vector2(-baseGravity, 0f);
                break;
            // Modes 4 and 5 keep the current rotation and switch gravity off; mode 5 also stops
            // the player's motion.
            case 4:
                newGrav = new Vector2(0f, 0f);
                break;
			case 5:
				newGrav = new Vector2(0f, 0f);
				playerRootObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				break;
        }

        string newvbox = "";
        for (int i = 0; i <= newMode; i++)
        {
            newvbox += "v";
        }

        vbox.text = newvbox;

        playerRootObject.transform.rotation = newRot;
        Physics2D.gravity = newGrav;
    }
}
