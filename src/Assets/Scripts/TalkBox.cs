using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalkBox : MonoBehaviour
{
	public static TalkBox instance;
	
    public Text targetText;

    public GameObject textContainer;
    public bool isOpen;

    public TalkData currentTalkData;
    public int currentLine;

    public float timeSinceLastTalk = 0;
    const float TALK_COOLDOWN = 1f;

    void Awake()
	{
		instance = this;
	}

    // Start is called before the first frame update
    void Start()
    {
        Close();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
            {
                if (currentLine < currentTalkData.lines.Length - 1)
                {
                    SayLine(currentLine + 1);
                }
                else
                {
                    FinishTalk();
                }
            }
        }
        else
        {
            // Unscaled time is used because timeScale is 0 while the box is open; the timer runs
            // only while it is closed.
            timeSinceLastTalk += Time.unscaledDeltaTime;
        }
    }

    public void Open()
    {
        isOpen = true;
        textContainer.SetActive(true);
        // Setting timeScale to 0 halts physics and scaled time, and the Core flag makes
        // PlayerControls ignore input.
        Time.timeScale = 0;
        Core.instance.isPaused = true;
    }
    public void Close()
    {
        isOpen = false;
        textContainer.SetActive(false);
        Time.timeScale = 1;
		Debug.Log(Core.instance);
		Core.instance.isPaused = false;
    }

    public void StartTalk(TalkData talkData)
    {
        Open();

        currentTalkData = talkData;
        SayLine(0);

        timeSinceLastTalk = 0;
    }

    public void FinishTalk()
    {
        Close();

        timeSinceLastTalk = 0;
        // Changes take the form "id:index;id:index"; for example, "guard:2" sets nextDialogue to 2
        // on every Talker registered as "guard". The text after the colon must parse as an
        // integer, and anything after a second colon is ignored.
        string[] changes = currentTalkData.changes.Split(';');
        foreach(string changeTargetWithDialogue in changes)
        {
            string[] pair = changeTargetWithDialogue.Split(':');
            if (pair.Length < 2)
            {
                // Empty or incomplete change: just ignore it
                continue;
			}
            Debug.Log(changeTargetWithDialogue);
            Debug.Log(pair);
            string target = pair[0].Trim();
            int setTo = int.Parse(pair[1].Trim());
            List<Talker> talkers;
            Talker.talkers.TryGetValue(target, out talkers);
            // An id with no registered Talkers is skipped.
            if (talkers != null)
            {
                foreach (Talker talker in talkers)
                {
                    talker.nextDialogue = setTo;
                }

            }
        }
    }

    public void SayLine(int lineNumber)
    {
        if (lineNumber >= currentTalkData.lines.Length)
        {
            throw new System.Exception($"Can't access line {lineNumber} of \"{currentTalkData.name}\" (which has {currentTalkData.lines.Length} lines)");
        }
        currentLine = lineNumber;
        targetText.text = currentTalkData.lines[currentLine];
	}

    public bool CanTalkRightNow()
    {
        return !isOpen && timeSinceLastTalk >= TALK_COOLDOWN;
    }
}
