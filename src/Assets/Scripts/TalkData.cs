/*
 * Dialogue asset holding ordered lines and a change list that TalkBox applies afterward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TalkData", menuName = "ScriptableObjects/TalkData", order = 1)]
public class TalkData : ScriptableObject
{
    [TextArea]
    public string[] lines;
    
    [TextArea]
    public string changes;
}
