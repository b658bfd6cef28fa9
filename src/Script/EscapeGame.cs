/*
 * Static helpers that turn enum values into integers, including a fixed character number for each
 * named townsperson.
 */
using UnityEngine;

namespace EscapeGameData
{
/// <summary>
/// ゲーム全体で使用するメソッドを呼び出すクラス。
/// どこでも呼び出せるように、　static
/// </summary>
public class EscapeGame : MonoBehaviour {

    /// <summary>
    /// This is an unboxing cast, so it works only when the boxed value's underlying type is int;
    /// anything else throws InvalidCastException.
    /// </summary>
    public static int GetIntEnum(System.Object _enum) {
        return (int)_enum;
    }

    ///指定されたStage - 番号 を引数で与えて、番号を返す。
    public static int GetCharacterNo(GameTextData.CharaName _name) {

        int _charaNo = (int)_name;

        // Variant names map to the same number as their base character, for example both 町娘のエリーナ
        // entries give 5. Names not listed keep their enum value.
        if(_name == GameTextData.CharaName.町娘のエリーナ || _name == GameTextData.CharaName.町娘のエリーナst8) {
            _charaNo = 5;
        }
        else if(_name == GameTextData.CharaName.酒場のマスター) {
            _charaNo = 6;
        }
        else if(_name == GameTextData.CharaName.道具屋 || _name == GameTextData.CharaName.道具屋_病気) {
            _charaNo = 7;
        }
        else if(_name == GameTextData.CharaName.薬屋) {
            _charaNo = 8;
        }
        else if(_name == GameTextData.CharaName.神父) {
            _charaNo = 9;
        }
        else if(_name == GameTextData.CharaName.王家の騎士) {
            _charaNo = 10;
        }
        else if(_name == GameTextData.CharaName.王様) {
            _charaNo = 11;
        }
        else if(_name == GameTextData.CharaName.謎の男) {
            _charaNo = 12;
        }
        else if(_name == GameTextData.CharaName.石の人) {
            _charaNo = 13;
        }
        return _charaNo;
    }



}
}
