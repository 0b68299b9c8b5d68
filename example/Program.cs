// Does the engine's part: builds the scene that the Unity editor would hold and plays a 0.5 s frame for each line typed.
using System;
using UnityEngine;
using UnityEngine.UI;

// The player's own Collider2D is what a touch command passes to talkers, so they see the player as
// the visitor.
GameObject player = new GameObject("player");
Player playerScript = player.AddComponent<Player>();
playerScript.playerRigidbody = player.AddComponent<Rigidbody2D>();
playerScript.playerAnimator = player.AddComponent<Animator>();
Collider2D collider = player.AddComponent<Collider2D>();
PlayerControls controls = player.AddComponent<PlayerControls>();
controls.playerRootObject = player;
controls.vbox = new GameObject("hud").AddComponent<Text>();
new GameObject("core").AddComponent<Core>().player = player;
SmoothCameraFollow follow = new GameObject("camera").AddComponent<SmoothCameraFollow>();
follow.target = player.transform;
follow.offset = new Vector3(0f, 0f, -10f);
TalkBox box = new GameObject("talk box").AddComponent<TalkBox>();
box.textContainer = new GameObject("talk text");
box.targetText = box.textContainer.AddComponent<Text>();
// Each talker gets an id, a starting dialogue index and its dialogues. The second argument of Talk
// is a changes string of id:index pairs, the format the tests use to set other talkers' next
// dialogue.
AddTalker("sign", 0, Talk("sign first", "guide:0", "Welcome! V turns gravity.", "See the guide."), Talk("sign second", "", "The guide has spoken."));
AddTalker("guide", -1, Talk("guide first", "sign:1", "You found me."), Talk("guide second", "", "Nothing more."));

int frame = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
	// Words are taken in order. "touch NAME" sends OnTriggerStay2D to every talker listed under
	// that id. Any other word that parses as a KeyCode, ignoring case, is pressed for this frame,
	// and the rest are ignored. For example, "v touch sign" presses V and touches the sign.
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	for (int i = 0; i < words.Length; i++)
	{
		if (words[i] == "touch" && i + 1 < words.Length)
		{
			// The ++i consumes the id so it is not also tried as a key. A trailing "touch" with no
			// id falls through to the KeyCode parse and is ignored.
			if (Talker.talkers.TryGetValue(words[++i], out var talkers))
			{
				talkers.ForEach(talker => talker.gameObject.SendMessage("OnTriggerStay2D", collider));
			}
		}
		else if (Enum.TryParse(words[i], true, out KeyCode key))
		{
			Input.down.Add(key);
		}
	}
	// Each input line is one half-second frame, and the frame clears the pressed keys when it
	// ends.
	Engine.Frame(0.5f);
	// The talk text is printed only while the box is open.
	Console.WriteLine($"{++frame} {controls.vbox.text} gravity{Physics2D.gravity} z{player.transform.rotation.eulerAngles.z} player{player.transform.position} velocity {playerScript.playerAnimator.GetFloat("velocity"):F2} camera{follow.transform.position}{(box.isOpen ? " " + box.targetText.text : "")}");
}

static TalkData Talk(string name, string changes, params string[] lines)
{
	TalkData talkData = ScriptableObject.CreateInstance<TalkData>();
	talkData.name = name;
	talkData.changes = changes;
	talkData.lines = lines;
	return talkData;
}

static void AddTalker(string id, int nextDialogue, params TalkData[] dialogues)
{
	Talker talker = new GameObject(id).AddComponent<Talker>();
	talker.talkerId = id;
	talker.nextDialogue = nextDialogue;
	talker.dialogues = dialogues;
}
