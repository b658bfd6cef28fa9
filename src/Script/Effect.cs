/*
 * Coroutines for screen fades and sprite blinking, built on MyEffect.AlphaFade and run on this
 * singleton.
 */
using UnityEngine;
using System.Collections;

public class Effect : Singleton<Effect> {

    /// <summary>
    /// Blocks input, fades to black over 0.5 s, moves rooms, then starts the 0.5 s fade back
    /// without waiting for it. Input is re-enabled only when that fade finishes, but _func runs
    /// right away, so it runs while the screen is still fading in.
    /// </summary>
    public IEnumerator FadingMoveRoom 
        (int _nowRoomNo, int _goRoomNo,
         System.Action _func = null) {

        //ボタンの押下を無効化する
        Singleton<BtnManager>.Instance.EnableDefence();

        //フェード用のスプライトを取得して
        UISprite fadeSprite = Singleton<UIManager>.Instance.fadeAnime;

        //０。５秒かけて真っ暗になる
        yield return StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.5f, 255f, null));

        //最後に部屋を移動させて
        Singleton<BtnManager>.Instance.OptionalRroomToMove(_nowRoomNo, _goRoomNo, GameTextData.SoundSwitch.ON);

        //０。５秒かけて元に戻し
        StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.5f, 0f, () => {
            //入力を受け付ける状態にして
            Singleton<BtnManager>.Instance.DisableDefece();
        }));

        //処理を抜けたあとの処理をするためのデリゲード実行有無
        if(_func != null) _func();
    }

    /// <summary>
    /// 指定時間かけて、徐々にスプライトを点滅させるメソッド
    /// </summary>
    /// <param name="_sprite">点滅するスプライト</param>
    /// <param name="_maxAlpha">点滅時の最大値</param>
    /// <param name="_minAlpha">点滅時の最小値</param>
    /// <param name="_inTime">フェードインするときの遷移時間</param>
    /// <param name="_outTime">フェードアウトするときの遷移時間</param>
    /// <returns></returns>
    public IEnumerator LoopSolftFlushEffect
        (tk2dSprite _sprite, 
         float _maxAlpha = 255, float _minAlpha = 0,
         float _inTime = 0.8f, float _outTime = 1.6f) {

        // Fade in, hold 0.4 s, then fade out.
        yield return StartCoroutine(MyEffect.AlphaFade(_sprite, _inTime, _maxAlpha));

        yield return new WaitForSeconds(0.4f);

        // The fade-out callback starts this coroutine again, so the blink repeats until the
        // sprite's coroutines are stopped from outside.
        StartCoroutine(MyEffect.AlphaFade(_sprite, _outTime, _minAlpha, () => {
            //延々と再生される
            StartCoroutine(LoopSolftFlushEffect(_sprite, _maxAlpha, _minAlpha, _inTime, _outTime));
        }));
    }

    /// <summary>
    /// 一回だけ点滅させるメソッド
    /// </summary>
    /// <param name="_sprite">点滅させるスプライト</param>
    /// <param name="_inTime">フェードインする時間</param>
    /// <param name="_outTime">フェードアウトにする時間</param>
    /// <returns></returns>
    public IEnumerator OnceFlushEffect
        (tk2dSprite _sprite, 
         float _inTime = 0.4f, float _outTime = 0.6f) {

        //指定s棋出たスプライトを非表示にする。
        _sprite.InVisible();

        //フェードインしてフェードアウトする
        yield return StartCoroutine(MyEffect.AlphaFade(_sprite, _inTime, 255f));
        // The fade-out is started but not awaited, so this coroutine ends while the sprite is
        // still fading.
        StartCoroutine(MyEffect.AlphaFade(_sprite, _outTime, 0f));

    }
}
