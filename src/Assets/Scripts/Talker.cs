/*
 * Registers each Talker in a static map by its id and starts its next dialogue when the player
 * enters or stays in its trigger. After talking, nextDialogue becomes -1, so the Talker stays
 * silent until a TalkBox change list gives it a new index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Talker : MonoBehaviour
{
    /// <summary>
    /// Several Talkers can share one id, and a change list then updates all of them together.
    /// </summary>
    public static Dictionary<string, List<Talker>> talkers = new Dictionary<string, List<Talker>>();

    public string talkerId = "";
    public TalkData[] dialogues;
    public int nextDialogue = 0;
    public int lastDialogue = -1;

    /// <summary>
    /// Stops a second Awake call from adding this Talker to the list twice.
    /// </summary>
    bool didInit = false;
    void Awake()
    {
        if (didInit) return;
        if (talkerId == "")
        {
            throw new System.Exception($"{name} is missing a talker ID");
        }
        if (talkers.ContainsKey(talkerId))
        {
            talkers[talkerId].Add(this);
        }
        else
        {
            List<Talker> newList = new List<Talker>();
            newList.Add(this);
            talkers.Add(talkerId, newList);
        }

        didInit = true;
    }

    void OnTriggerEnter(Collider other)
    {
        MaybeTalk(other.gameObject);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        MaybeTalk(col.gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        MaybeTalk(other.gameObject);
    }
    void OnTriggerStay2D(Collider2D col)
    {
        MaybeTalk(col.gameObject);
    }

    void MaybeTalk(GameObject visitor)
    {
        if (visitor == Core.instance.player)
        {
            // Stay events repeat, so the cooldown keeps a talk from restarting right after it
            // closes.
            if (nextDialogue != -1 && TalkBox.instance.CanTalkRightNow())
            {
                DoTalk();
            }
        }
    }

    void DoTalk()
    {
        TalkBox.instance.StartTalk(dialogues[nextDialogue]);
        lastDialogue = nextDialogue;
        nextDialogue = -1;
    }
}
