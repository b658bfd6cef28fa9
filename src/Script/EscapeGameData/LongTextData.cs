/*
 * A titled conversation: an ordered list of lines, each with its own speaker, expression and
 * multiline text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LongTextData {

    [SerializeField] string 会話文名称;
    [SerializeField] List<LongText> 会話文 = new List<LongText>();

    public string SerifTitle { get { return 会話文名称; } }
    public List<LongText> longText { get { return 会話文; } }

    /// <summary>
    /// One line of the conversation; its three fields map directly to speaker, face and text.
    /// </summary>
    [System.Serializable]
    public class LongText
    {
        [SerializeField] GameTextData.CharaName キャラクター;
        [SerializeField] GameTextData.CharaFaceType 表情;
        [SerializeField, Multiline] string 台詞;

        public GameTextData.CharaName Chara { get { return キャラクター; } }
        public GameTextData.CharaFaceType Face { get { return 表情; } }
        public string Serif { get { return 台詞; } }
    }
}
