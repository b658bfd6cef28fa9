/*
 * Static helpers for sprite and UI feedback: prefs flags, resets, collider toggles, and coroutines
 * that callers must run with StartCoroutine. The fade coroutines take targets on a 0–255 scale and
 * divide them by 255. Each frame they move from the starting value toward the target by elapsed
 * time over duration. After the loop they set the exact target and invoke the optional callback.
 * Overloads repeat the same logic for different sprite, label and panel types.
 */
using UnityEngine;
using System;
using System.Collections;

public static class MyEffect {

    /// <summary>
    /// Writes the same key and value that isReviewed checks, so after this call isReviewed returns
    /// true.
    /// </summary>
    public static void SetReviewMemory() {
        PlayerPrefs.SetString("AnswerReview", "ReviewOK");
    }

    public static bool isReviewed() {
        string strValue = PlayerPrefs.GetString("AnswerReview", string.Empty);
        return strValue == "ReviewOK";
    }

    /// <summary>
    /// Sets each slot of the given array to a boxed int 0.
    /// </summary>
    public static void ResetValue(params object[] _value) {

        for (int i = 0; i < _value.Length; i++) {
            _value[i] = 0;
        }
    }

    /// <summary>
    /// Parses the object's name from index _no onward, so the name "Item12" with _no 4 gives 12.
    /// int.Parse throws if that tail is not a plain integer, and Substring throws if _no exceeds
    /// the name length.
    /// </summary>
    public static int GetObjectNo(Transform _hit, int _no) {
        return int.Parse(_hit.name.Substring(_no));
    }

    /// <summary>
    /// Sets each slot of the given array to the empty string.
    /// </summary>
    public static void ResetValue(params string[] _value) {
        for (int i = 0; i < _value.Length; i++) {
            _value[i] = string.Empty;
        }
    }

    public static void InvailCollider(params GameObject[] _sprite) {
        for (int i = 0; i < _sprite.Length; i++) {
            _sprite[i].InVailCollider();
        }
    }

    public static void InvailCollider(params tk2dSprite[] _sprite) {
        for (int i = 0; i < _sprite.Length; i++) {
            _sprite[i].InVailCollider();
        }
    }

    public static void InvailCollider(params UISprite[] _sprite) {
        for (int i = 0; i < _sprite.Length; i++) {
            _sprite[i].InVailCollider();
        }
    }

    /// <summary>
    /// Calls Invaild, waits _time seconds and calls Vaild. It then restores the color captured at
    /// the start, so the press leaves the tint unchanged.
    /// </summary>
    public static IEnumerator PushEffect(
        SpriteRenderer _sprite,
        float _time = 0.1f
    ) {

        if ( _sprite == null ) { yield break;}

        var color = _sprite.color;

        _sprite.Invaild();
        yield return new WaitForSeconds(_time);
        _sprite.Vaild();

        _sprite.color = color;
    }

    /// <summary>
    /// Same timed press sequence, but without restoring the color; a null sprite ends the coroutine
    /// at once.
    /// </summary>
    public static IEnumerator PushEffect(tk2dSprite _sprite, float _time = 0.1f) {


        if ( _sprite == null ) { yield break;}

        _sprite.Invaild();
        yield return new WaitForSeconds(_time);
        _sprite.Vaild();
    }

    /// <summary>
    /// Sets the sprite named _oneName, then after _time seconds the one named _twoName; a null
    /// sprite ends the coroutine at once.
    /// </summary>
    public static IEnumerator PushChangeEffect(
        tk2dSprite _sprite,
        string _oneName,
        string _twoName,
        float _time = 0.1f
    ) {

        if ( _sprite == null ) { yield break;}

        _sprite.SetSprite(_oneName);
        yield return new WaitForSeconds(_time);
        _sprite.SetSprite(_twoName);

    }

    /// <summary>
    /// Shows the renderer for _time seconds and then hides it.
    /// </summary>
    public static IEnumerator PushShowEffect(
        SpriteRenderer _sprite,
        float _time = 0.1f
    ) {

        if ( _sprite == null ) { yield break;}

        _sprite.Show();
        yield return new WaitForSeconds(_time);
        _sprite.Hide();
    }

    /// <summary>
    /// Activates the sprite, tints it red and toggles its visibility every 0.05 seconds for
    /// _flushCount steps. The default of 10 lasts about 0.5 seconds. The sprite ends shown but
    /// deactivated.
    /// </summary>
    public static IEnumerator RedFlush(
        tk2dSprite   _sprite,
        int         _flushCount = 10
    ){

        if ( ! _sprite.ActiveSelf() ) {
            _sprite.SetActive(true);
        }

        // With three components the Color constructor sets alpha to 1, so the tint is fully
        // opaque.
        _sprite.color = new Color(0.772549f, 0.06666667f, 0.06666667f);
          
        for ( int i = 0 ; i < _flushCount ; i++ ) {


            if ( _sprite.isRenderer() ) {

                _sprite.Hide();

            } else {

                _sprite.Show();

            }
  
            yield return new WaitForSeconds(0.05f);

        }

        // Showing it before deactivation means the next activation starts visible, whatever state
        // the last toggle left.
        _sprite.Show();

        if ( _sprite.ActiveSelf() ) {
            _sprite.SetActive(false);
        }





    }

    /// <summary>
    /// Same blink sequence as RedFlush, but tinted white.
    /// </summary>
    public static IEnumerator WhiteFlush(
        tk2dSprite   _sprite,
        int         _flushCount = 10
    ){

        if ( ! _sprite.ActiveSelf() ) {
            _sprite.SetActive(true);
        }

        _sprite.color = Color.white;

        for ( int i = 0 ; i < _flushCount ; i++ ) {


            if ( _sprite.isRenderer() ) {

                _sprite.Hide();

            } else {

                _sprite.Show();

            }
  
            yield return new WaitForSeconds(0.05f);

        }

        _sprite.Show();

        if ( _sprite.ActiveSelf() ) {
            _sprite.SetActive(false);
        }



    }

    /// <summary>
    /// Each frame draws 0–99 and shows the sprite when the draw is at least _rate, so the default
    /// 30 keeps it visible on about 70 percent of frames. Range(0, 100) never returns below zero,
    /// so the loop runs until the coroutine is stopped or its host is destroyed.
    /// </summary>
    public static IEnumerator RandomFlushEffect(tk2dSprite _sprite, int _rate = 30) {
        
        int no = 0;
        while ( no > -1) {
            Debug.Log("move ============== ");
            
            no = UnityEngine.Random.Range(0, 100);
            if ( no >= _rate) {
                _sprite.Show();
            } else {
                _sprite.Hide();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Enlarges x and y by 10 percent, so a scale of 2 becomes 2.2, with InVailCollider applied for
    /// 0.1 seconds. It then restores the saved x and y and calls VailCollider; z is set to 1 both
    /// times.
    /// </summary>
    public static IEnumerator TapScaleEffect(tk2dSprite _sprite) {

        Vector3 originScale = _sprite.scale;
        _sprite.InVailCollider();
        _sprite.scale = new Vector3( _sprite.scale.x * 1.1f, _sprite.scale.y * 1.1f, 1);

        yield return new WaitForSeconds(0.1f);        

        _sprite.scale = new Vector3(originScale.x, originScale.y, 1);
        _sprite.VailCollider();
    }

    /// <summary>
    /// Fades an audio category's volume from its current value to _targetV. Unlike the color and
    /// alpha fades, _targetV is used as given and not divided by 255.
    /// </summary>
    public static IEnumerator SoundFade(
        string _name,
        float _time,
        float _targetV = 0,
        Action cb = null
    ) {

        float addTime = 0;
        float startVolume = AudioController.GetCategoryVolume(_name);



        // Mathf.Lerp clamps t at 1, so the last pass may overshoot the time but not the volume,
        // and the assignment after the loop sets the exact target.
        while ( addTime <= _time ) {
            addTime += Time.deltaTime;
            var v = Mathf.Lerp(startVolume, _targetV, addTime / _time);
            AudioController.SetCategoryVolume(_name, v);
            yield return null;
        }

        AudioController.SetCategoryVolume(_name, _targetV);

        if ( cb != null) {
            cb();
        }

    }

    /// <summary>
    /// Example: alpha 1 with target 0 over 0.8 seconds reaches 0.5 after 0.4 seconds; target 255
    /// means fully opaque.
    /// </summary>
    public static IEnumerator AlphaFade(
        SpriteRenderer _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        // The start value is read once, so any other change to alpha during the fade is
        // overwritten on the next frame.
        float startA = _sprite.color.a;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            // _targetA is a float, so this is float division and 128 gives about 0.502.
            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, a);

            yield return null;
        }

        _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255);

        if ( cb != null) {
            cb();
        }

    }

    /// <summary>
    /// Same fade, applied to the panel's alpha property instead of a color.
    /// </summary>
    public static IEnumerator AlphaFade(
        UIPanel _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startA = _sprite.alpha;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.alpha =  a;

            yield return null;
        }

        _sprite.alpha = _targetA / 255;

        if ( cb != null) {
            cb();
        }

    }

    /// <summary>
    /// Same alpha fade as the SpriteRenderer overload; the overloads below repeat it for
    /// UI2DSprite, UISprite and UILabel.
    /// </summary>
    public static IEnumerator AlphaFade(
        tk2dSprite _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startA = _sprite.color.a;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, a);

            yield return null;
        }

        _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255);
        if ( cb != null) {
            cb();
        }

    }

    public static IEnumerator AlphaFade(
        UI2DSprite _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startA = _sprite.color.a;

        while ( addTime <= _time ) {
            
            addTime += Time.deltaTime;

            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, a);

            yield return null;
        }

        _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255);

        if ( cb != null) {
            cb();
        }

    }

     public static IEnumerator AlphaFade(
        UISprite _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startA = _sprite.color.a;

        while ( addTime <= _time ) {
            
            addTime += Time.deltaTime;

            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, a);

            yield return null;
        }

        _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255);

        if ( cb != null) {
            cb();
        }

    }

    public static IEnumerator AlphaFade(
        UILabel _sprite,
        float _time,
        float _targetA  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startA = _sprite.color.a;

        while ( addTime <= _time ) {
            
            addTime += Time.deltaTime;

            var a = Mathf.Lerp(startA, _targetA / 255 , addTime / _time);
            _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, a);

            yield return null;
        }

        _sprite.color = new Color( _sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255);

        if ( cb != null) {
            cb();
        }

    }

    /// <summary>
    /// Fades r, g and b to targets on a 0–255 scale while keeping the alpha read each frame. For
    /// example, _targetR 128 ends near 0.502, and the defaults of 255 fade to white.
    /// </summary>
    public static IEnumerator ColorFade(
        SpriteRenderer _sprite,
        float _time,
        float _targetR  = 255,
        float _targetG  = 255,
        float _targetB  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startR = _sprite.color.r;
        float startG = _sprite.color.g;
        float startB = _sprite.color.b;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var r = Mathf.Lerp(startR, _targetR / 255 , addTime / _time);
            var g = Mathf.Lerp(startG, _targetG / 255 , addTime / _time);
            var b = Mathf.Lerp(startB, _targetB / 255 , addTime / _time);
            
            _sprite.color = new Color( r, g, b, _sprite.color.a);

            yield return null;
        }

        _sprite.color = new Color( _targetR / 255, _targetG / 255 , _targetB / 255, _sprite.color.a);


        if ( cb != null) {
            cb();
        }

    }

     /// <summary>
     /// Same color fade for tk2dSprite; the overloads below repeat it for UISprite and UILabel.
     /// </summary>
     public static IEnumerator ColorFade(
        tk2dSprite _sprite,
        float _time,
        float _targetR  = 255,
        float _targetG  = 255,
        float _targetB  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startR = _sprite.color.r;
        float startG = _sprite.color.g;
        float startB = _sprite.color.b;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var r = Mathf.Lerp(startR, _targetR / 255 , addTime / _time);
            var g = Mathf.Lerp(startG, _targetG / 255 , addTime / _time);
            var b = Mathf.Lerp(startB, _targetB / 255 , addTime / _time);
            
            _sprite.color = new Color( r, g, b, _sprite.color.a);

            yield return null;
        }

        _sprite.color = new Color( _targetR / 255, _targetG / 255 , _targetB / 255, _sprite.color.a);


        if ( cb != null) {
            cb();
        }

    }

    public static IEnumerator ColorFade(
        UISprite _sprite,
        float _time,
        float _targetR  = 255,
        float _targetG  = 255,
        float _targetB  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startR = _sprite.color.r;
        float startG = _sprite.color.g;
        float startB = _sprite.color.b;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var r = Mathf.Lerp(startR, _targetR / 255 , addTime / _time);
            var g = Mathf.Lerp(startG, _targetG / 255 , addTime / _time);
            var b = Mathf.Lerp(startB, _targetB / 255 , addTime / _time);
            
            _sprite.color = new Color( r, g, b, _sprite.color.a);

            yield return null;
        }

        _sprite.color = new Color( _targetR / 255, _targetG / 255 , _targetB / 255, _sprite.color.a);


        if ( cb != null) {
            cb();
        }

    }

    public static IEnumerator ColorFade(
        UILabel _sprite,
        float _time,
        float _targetR  = 255,
        float _targetG  = 255,
        float _targetB  = 255,
        Action cb = null
    ) {

        float addTime = 0;
        float startR = _sprite.color.r;
        float startG = _sprite.color.g;
        float startB = _sprite.color.b;

        while ( addTime <= _time ) {

            addTime += Time.deltaTime;

            var r = Mathf.Lerp(startR, _targetR / 255 , addTime / _time);
            var g = Mathf.Lerp(startG, _targetG / 255 , addTime / _time);
            var b = Mathf.Lerp(startB, _targetB / 255 , addTime / _time);
            
            _sprite.color = new Color( r, g, b, _sprite.color.a);

            yield return null;
        }

        _sprite.color = new Color( _targetR / 255, _targetG / 255 , _targetB / 255, _sprite.color.a);


        if ( cb != null) {
            cb();
        }

    }

    /// <summary>
    /// Greys the sprite and disables whichever of its 3D and 2D colliders exist for _time seconds.
    /// It then re-enables them and sets the color to plain white, not to the color it had before.
    /// </summary>
    public static IEnumerator OneTimeColliderOff(tk2dSprite _sprite, float _time) {

        _sprite.color = Color.gray;

        // Each collider is checked separately because a sprite may carry either kind, both or
        // none.
        if ( _sprite.collider != null) {
            _sprite.collider.enabled = false;
        }

         if ( _sprite.collider2D != null) {
            _sprite.collider2D.enabled = false;
        }

        yield return new WaitForSeconds(_time);

        if ( _sprite.collider != null) {
            _sprite.collider.enabled = true;
        }

         if ( _sprite.collider2D != null) {
            _sprite.collider2D.enabled = true;
        }

        _sprite.color = Color.white;

    }

    /// <summary>
    /// Same timed lockout and grey-then-white tint for UISprite.
    /// </summary>
    public static IEnumerator OneTimeColliderOff(UISprite _sprite, float _time) {

        _sprite.color = Color.gray;

        if ( _sprite.collider != null) {
            _sprite.collider.enabled = false;
        }

         if ( _sprite.collider2D != null) {
            _sprite.collider2D.enabled = false;
        }

        yield return new WaitForSeconds(_time);

        if ( _sprite.collider != null) {
            _sprite.collider.enabled = true;
        }

         if ( _sprite.collider2D != null) {
            _sprite.collider2D.enabled = true;
        }

        _sprite.color = Color.white;

    }

} // class_end
