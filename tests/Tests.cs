/*
 * Tests drive the game's scripts through the stub engine, each one building a fresh scene and
 * stepping it in half-second frames. The constructor resets the static object list, talker table,
 * input, gravity and time scale that outlive a test, then adds a player and a Core. Helpers add
 * controls, talkers that share one talk box, and touches. Assertions read the HUD text, gravity,
 * rotation, animator values, camera transform and talk box state after chosen key presses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so that no two tests share the engine's static state at once.
public class Tests
{
	readonly GameObject player;
	TalkBox box;

	public Tests()
	{
		// These resets must come before any object is made, since the engine messages everything
		// in GameObject.all.
		GameObject.all.Clear();
		Talker.talkers.Clear();
		Input.down.Clear();
		Physics2D.gravity = new Vector2(0f, -9.81f);
		Time.timeScale = 1f;
		player = new GameObject("player");
		new GameObject("core").AddComponent<Core>().player = player;
	}

	static void Frame(params KeyCode[] keys)
	{
		Input.down.UnionWith(keys);
		Engine.Frame(0.5f);
	}

	void Controls(int vCount)
	{
		PlayerControls controls = player.AddComponent<PlayerControls>();
		controls.vCount = vCount;
		controls.playerRootObject = player;
		controls.vbox = player.AddComponent<Text>();
		// A nonzero starting velocity lets the mode-five test see the body stopped at (0, 0).
		player.AddComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
	}

	/// <summary>
	/// This gives strings like "vv (0.00, 9.81) 180": the HUD text, then gravity, then the z
	/// rotation.
	/// </summary>
	string Shown() => $"{player.GetComponent<Text>().text} {Physics2D.gravity} {player.transform.rotation.eulerAngles.z}";

	Talker NewTalker(string id, string changes, params string[] lines)
	{
		// The first call makes the one talk box that all talkers in a test share.
		if (box == null)
		{
			box = new GameObject("box").AddComponent<TalkBox>();
			box.textContainer = new GameObject("container");
			box.targetText = box.textContainer.AddComponent<Text>();
		}
		Talker talker = new GameObject(id).AddComponent<Talker>();
		talker.talkerId = id;
		talker.dialogues = new[] { ScriptableObject.CreateInstance<TalkData>() };
		talker.dialogues[0].name = id;
		talker.dialogues[0].changes = changes;
		talker.dialogues[0].lines = lines;
		return talker;
	}

	/// <summary>
	/// Each call adds a new Collider2D to the visitor and sends it as the trigger argument.
	/// </summary>
	void Touch(Talker talker, GameObject visitor) => talker.gameObject.SendMessage("OnTriggerStay2D", visitor.AddComponent<Collider2D>());

	[Fact]
	public void VTurnsGravityAndTheHud()
	{
		Controls(1);
		Frame();
		Assert.Equal("vv (0.00, 9.81) 180", Shown());
		Frame(KeyCode.V);
		Assert.Equal("vvv (9.81, 0.00) 90", Shown());
	}

	[Fact]
	public void ModeFiveStopsTheBodyAndWrapsToDownButNotWhilePaused()
	{
		Controls(4);
		Frame(KeyCode.V);
		Core.instance.isPaused = true;
		Frame(KeyCode.V);
		Assert.Equal("vvvvvv (0.00, 0.00) 0 (0.00, 0.00)", $"{Shown()} {player.GetComponent<Rigidbody2D>().velocity}");
		Core.instance.isPaused = false;
		Frame(KeyCode.V);
		Assert.Equal("v (0.00, -9.81) 0", Shown());
	}

	[Fact]
	public void AnimatorFollowsSpeedAndSpin()
	{
		Player playerScript = player.AddComponent<Player>();
		Animator animator = playerScript.playerAnimator = player.AddComponent<Animator>();
		playerScript.playerRigidbody = player.AddComponent<Rigidbody2D>();
		playerScript.playerRigidbody.angularVelocity = 30f;
		Frame();
		// One 0.5 s frame from rest under gravity -9.81 gives a velocity of (0, -4.905). The
		// expected 4.905 is its magnitude, and spin mirrors the angular velocity of 30.
		Assert.Equal((4.905f, 30f), (animator.GetFloat("velocity"), animator.GetFloat("spin")));
	}

	[Fact]
	public void CameraMovesPartWayAndLooksAtTheTarget()
	{
		player.transform.position = new Vector3(4f, 0f, 4f);
		SmoothCameraFollow follow = new GameObject("camera").AddComponent<SmoothCameraFollow>();
		follow.target = player.transform;
		follow.offset = new Vector3(0f, 2f, 0f);
		Frame();
		// The target point is (4, 2, 4), and the camera, starting at the origin, is expected to
		// cover one eighth of the gap. From (0.5, 0.25, 0.5), the stub's LookAt sees equal x and z
		// differences of 3.5, giving a y angle of 45.
		Assert.Equal("(0.50, 0.25, 0.50) 45", $"{follow.transform.position} {follow.transform.rotation.eulerAngles.y:F0}");
	}

	[Fact]
	public void PlayersTouchStartsATalkAfterTheCooldown()
	{
		Talker sign = NewTalker("sign", "", "hi", "there");
		Frame();
		Touch(sign, player);
		Frame();
		Touch(sign, new GameObject("stranger"));
		// At this point neither the earlier player touch nor the stranger's touch has opened the
		// box.
		Assert.False(box.isOpen);
		sign.gameObject.SendMessage("OnTriggerEnter", player.AddComponent<Collider>());
		// Once open, the talk shows its first line, stops time, pauses the game and sets the
		// sign's nextDialogue to -1.
		Assert.Equal((true, "hi", 0f, true, -1), (box.isOpen, box.targetText.text, Time.timeScale, Core.instance.isPaused, sign.nextDialogue));
	}

	[Fact]
	public void ReturnAndClickReadTheLinesThenTheBoxClosesAndCoolsDown()
	{
		Talker sign = NewTalker("sign", "", "hi", "there");
		Frame();
		Frame();
		Touch(sign, player);
		Frame(KeyCode.Return);
		Assert.Equal("there", box.targetText.text);
		Frame(KeyCode.Mouse0);
		Frame();
		Assert.Equal((false, false, 1f, false), (box.isOpen, Core.instance.isPaused, Time.timeScale, box.CanTalkRightNow()));
	}

	[Fact]
	public void FinishedTalkHandsOnDialoguesAndIgnoresIncompleteChanges()
	{
		// Both talkers with id guide get dialogue 1. The empty entry and the "sign" entry without
		// an index leave the sign at -1.
		Talker sign = NewTalker("sign", " guide : 1;; sign;", "hi");
		Talker guide = NewTalker("guide", ""), otherGuide = NewTalker("guide", "");
		Frame();
		Frame();
		Touch(sign, player);
		Frame(KeyCode.Return);
		Assert.Equal((1, 1, -1), (guide.nextDialogue, otherGuide.nextDialogue, sign.nextDialogue));
	}

	[Fact]
	public void TalkerWithoutAnIdStopsNamingIt()
	{
		new GameObject("mute").AddComponent<Talker>();
		// A talker with no id is expected to make the frame throw a message naming its object.
		Assert.Contains("mute", Assert.Throws<Exception>(() => Frame()).Message);
	}

	[Fact]
	public void DialogueDataNamesItselfWhenALineIsMissing()
	{
		Talker sign = NewTalker("sign", "", "hi");
		box.currentTalkData = sign.dialogues[0];
		Assert.Equal("Can't access line 1 of \"sign\" (which has 1 lines)", Assert.Throws<Exception>(() => box.SayLine(1)).Message);
	}
}
