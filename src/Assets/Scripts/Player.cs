using UnityEngine;

public class Player : MonoBehaviour
{
    public Animator playerAnimator;
    public Rigidbody2D playerRigidbody;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is an unsigned magnitude, but spin keeps its sign, so the Animator can tell
        // rotation direction.
        playerAnimator.SetFloat("velocity", playerRigidbody.velocity.magnitude);
        playerAnimator.SetFloat("spin", playerRigidbody.angularVelocity);
    }
}
