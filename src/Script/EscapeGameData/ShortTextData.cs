/*
 * A single titled line of dialogue holding one speaker, one facial expression and multiline text,
 * all read-only.
 */
using UnityEngine;

[System.Serializable]
public class ShortTextData
{
    [SerializeField] string 短文名称;
    [SerializeField] GameTextData.CharaName キャラクター;
    [SerializeField] GameTextData.CharaFaceType 表情;
    [SerializeField, Multiline] string 短文のテキスト;

    public string TextTitle { get { return 短文名称; } }
    public GameTextData.CharaName Chara { get { return キャラクター; } }
    public GameTextData.CharaFaceType Face { get { return 表情; } }
    public string Serif { get { return 短文のテキスト; } }
}
