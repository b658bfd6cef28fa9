/*
 * Holds a puzzle's expected answer and compares a player's input against it.
 */
using UnityEngine;
using System.Linq;

public class EscapeGameMethod : Singleton<EscapeGameMethod>
{
    //答えの収納庫
    private static object[] _answer;

    void Awake() {

    }

    //答えを取得、設定する
    public object[] answer
    {
        get
        {
            // The backing field is static, so every instance reads and writes the same answer.
            return _answer;
        }
        set
        {
            _answer = value ;
        }
    }

    //謎の答えの答えと比較するメソッド
    public static bool AnswerChecker(object[] answer, params object[] playerAnswer)
    {
        //比較して等しいなら、trueを返す
        if (playerAnswer.SequenceEqual(answer)) {
            // SequenceEqual needs the same length and Equals-equal elements in the same order, so
            // boxed ints match by value; a null array throws ArgumentNullException.
            return true;
        }
        //でなければfalseを返す
        else {
            return false;
        }
    }
}
