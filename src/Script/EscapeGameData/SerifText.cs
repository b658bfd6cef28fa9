/*
 * A titled group that pairs short one-line texts with longer multi-line conversations.
 */
using UnityEngine;

[System.Serializable]
public class SerifText {

    [SerializeField] string 名称;
    [SerializeField] ShortTextData[] 短文;
    [SerializeField] LongTextData[] 会話文;

    public string SerifTitle { get { return 名称; } }
    public ShortTextData[] ShortTextData { get { return 短文; } }
    public LongTextData[] Conversation{ get { return 会話文; } }
}
