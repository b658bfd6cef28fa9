/*
 * Lets the player drag this object up and down with the mouse. OnMouseDown records the object's
 * screen point and its offset from the pointer, and OnMouseDrag places it at the pointer's height
 * plus that offset. The horizontal position comes from the stored screen point, not the mouse.
 */
using UnityEngine;

public class DrugAction : MonoBehaviour {
    Vector3 screenPoint;
    Vector3 offset;

    void OnMouseDown() {
        //選択したオブジェクトのスクリーン座標を取得し、
        screenPoint = Camera.main.WorldToScreenPoint(transform.localPosition);
        //オブジェクトの座標と、マウスの距離を取得する
        float _x, _y;
        _x = Input.mousePosition.x;
        _y = Input.mousePosition.y;
        // The offset keeps the object from jumping so that its centre meets the pointer when the
        // drag begins.
        offset = transform.localPosition - Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, _y, screenPoint.z));
    }
    void OnMouseDrag() {

        float _x, _y;
        _x = Input.mousePosition.x;
        _y = Input.mousePosition.y;

        //マウスの座標はスクリーン座標なので、３次元に変える
        Vector3 v = new Vector3(screenPoint.x, _y, screenPoint.z);

        Vector3 Pos = Camera.main.ScreenToWorldPoint(v) + offset;

        // The local y is held between -0.7 and 0.7, so dragging past either bound stops the object
        // there.
        float _fixedY = Mathf.Clamp(Pos.y, -0.7f, 0.7f);

        Vector3 _v = new Vector3(Pos.x, _fixedY, Pos.z);

        transform.localPosition = _v;
        /*マウスの指定した座標はカメラからの距離で変化するのでそれを取る処理
         「offset」でオブジェクト自身の中央点（Pivot）なのか、クリックした場所を中心点に
        するのかを制御している。【重要】
        「Pos」に「offset」を足すかしないかで、マウスの位置で動くオブジェクトの位置を決定してん。
        */
    }
    
}
