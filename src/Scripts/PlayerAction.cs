/*
 * Handles input every frame. Update first ticks Character and GameManager. On a mouse press it
 * raycasts into 3D colliders and then checks 2D colliders under the UI camera, passing each hit
 * transform to UIManager, BtnManager and GameManager. Next it either reports touch or no touch to
 * GameManager (swipe mode) or reads acceleration, and last it handles taps per finger. isPress
 * follows whether any finger is on the screen.
 */
using UnityEngine;
using System.Collections;

public class PlayerAction : Singleton<PlayerAction> {

	/// <summary>
	/// btnManager and uiManager are never assigned in this class, so they have to be set from
	/// outside; both are null-checked before use.
	/// </summary>
	public BtnManager btnManager;
	public UIManager uiManager;
	public GameManager gameManager;

	private Character character { get; set; }
	[SerializeField] private tk2dCamera tk2dCamera;
	public tk2dCamera Tk2dCamera { get { return this.tk2dCamera; } }
	
	//背景用に作ったカメラ
	[SerializeField] private tk2dCamera bgCamera;
	public tk2dCamera BgCamera { get { return bgCamera; } }	
	
	//UI用のカメラ
	[SerializeField] private UICamera uiCamera;
	public UICamera UICamera { get { return uiCamera; } }

	//指で画面をタッチしているかどうか
	public bool isPress { get; private set; }

	public enum isUseSwipe {
		使用する = 0,
		使用しない = 1,
	}
	
	[SerializeField]
	private isUseSwipe スワイプを使うか = isUseSwipe.使用する;
	
	public isUseSwipe p_スワイプを使うか {
		get { return this.スワイプを使うか; }
		set { this.スワイプを使うか = value; }
	}
	
	public enum isUseAccelerate {
		取得する = 0,
		取得しない = 1,
	}

	[SerializeField]
	private isUseAccelerate 加速度を取得するか = isUseAccelerate.取得する;
	
	public isUseAccelerate p_加速度は必要か {
		get { return this.加速度を取得するか; }
		set { this.加速度を取得するか = value; }
	}

	public void SmallShakeEffect() {
		// Plays the ShakeEffect clip on the camera's legacy Animation component.
		tk2dCamera.animation.Play("ShakeEffect");
	}

	private void OnEnable() {
	
		// These are set in OnEnable, which runs before the first Update, and Update uses character
		// without a null check.
		gameManager = Singleton<GameManager>.Instance;
		character = Singleton<Character>.Instance;

	}

	// ゲームマネージャー全体のカメラコントロールはオブジェクト持ちをgameManager全体に
	private float uiPos_Y;
	private float managerPos_Y;
	private Vector3 managerPos;
	private bool isCameraSheke = true;
	
	public IEnumerator ShakeCamera() {
		
		print("move ======== ShakeCamera");
		
		// The start position is captured once. Only Y moves, as sin(time·8)·0.5, so it swings ±0.5
		// with a period of about 0.79 s. The loop runs while isCameraSheke is true, and it starts
		// true.
		managerPos = gameManager.transform.localPosition;

		while(isCameraSheke) {
			managerPos_Y = Mathf.Sin(Time.time * 8) * 0.5f;
			gameManager.transform.localPosition = new Vector3(managerPos.x, managerPos_Y, managerPos.z);		
			yield return null;
		}
		
	}
	


	void Update() {

		character.ClassPerUpdate();

		//念のためゲームマネージャーでもエニメーション処理をUpdateしておく
		gameManager.ClassPerUpdate();
		
		//もしクリックイベントがあったら、どのオブジェクトを押したのかをまず最初に取得する。
		//他のクラスを呼び出す場合は、押した場所から必用なものをコールバックする。

		if(Input.GetMouseButtonDown(0)) {
         
			//3Dオブジェクトのヒット判定
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);                                                                                                                                   
			RaycastHit hit = new RaycastHit();      
			
			// Each manager that is present gets the same hit, in the order UI, button, common.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				
				Transform obj = hit.transform;
				Debug.Log("3D Hit Name ======="+obj);                                 
				
				if(uiManager != null) {
					//UI関連の操作はUIManagerクラスへ
					uiManager.UIAction(obj);
				} 
				
				if(btnManager != null) {
					//ボタン関連の操作はボタンマネージャークラスへ
					btnManager.BtnAction(obj);
				} 
				
				if(gameManager != null) {
					//共通処理などはGameManagerクラスへ
					gameManager.CommonTouchAction(obj);
				}	  
			}	
		
		
			// Without a UI camera, the rest of Update, including the swipe and touch handling
			// below, is skipped for that frame.
			if(uiCamera == null) {
				return;
			}
			
			//2Dオブジェクトのヒット判定
			Vector3 touchPoint = uiCamera.camera.ScreenToWorldPoint(Input.mousePosition); 
			Collider2D col2d = Physics2D.OverlapPoint(touchPoint);   
			
			
			if(col2d) {
				
				Transform obj = col2d.transform;
				Debug.Log("2D Hit Name ======="+obj);            				
				
				if(uiManager != null) {
					//UI関連の操作はUIManagerクラスへ
					uiManager.UIAction2D(obj);
				} 
				
				if(btnManager != null) {
					//ボタン関連の操作はボタンマネージャークラスへ
					btnManager.BtnAction2D(obj);
				} 
				
				if(gameManager != null) {
					//共通処理などはGameManagerクラスへ
					gameManager.CommonTouchAction2D(obj);
				}
			}
    
		} 


		// Acceleration is read only when swipe mode is off.
		if(スワイプを使うか == isUseSwipe.使用する) {

			//この中で呼び出せる機能は、ゲーム中でボタンが押されているかどうかの検知処理となっている。
	        if(Input.touchCount > 0) {
				
				if(!isPress) {
					isPress = true;
				}
				
				//押しているか、押していないか。
				GetObjectName();
				
				//他のイベントの検知はなし。なにもないか、触っているかのイベントのみを取得している。
				
	    	} else {
				NothingTapFunction();
			}
			
			
			
		} else if(加速度を取得するか == isUseAccelerate.取得する) {
		//スワイプ以外の場合はここで加速度を取得する方法を発動する。

			gameManager.GetAccelerateInfo();
		}
		
		//触っている指の数によって処理を分ける
		if(Input.touchCount > 0) {
			
			if(!isPress) {
				isPress = true;
			}

			// Runs on every frame with a finger down, whatever the swipe setting; isPress goes
			// back to false on the first frame with no touches.
			GetMultiInfo();
		} else if(isPress) {
			isPress = false;
		}
	}
	
	//何も指も入ってない場合の処理
	private void NothingTapFunction() {
		
		if(isPress) {
			isPress = false;
		}

		if(gameManager != null) {
			gameManager.NothingTapFunction();
		}

	}
	
	//触っているオブジェクト先で処理を判別する。
	private void GetObjectName() {
		
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);                                                                                                                                   
        RaycastHit hit = new RaycastHit();      

        if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
            Transform obj = hit.transform;                
			//共通の処理
			gameManager.GetTouchInfo(obj);
        }		

	}

	public int fingerId { get; private set; }
    public TouchPhase[] phase {get; private set;}
	
	//指ごとのタッチ処理を行う
	private void GetMultiInfo() {
	
		if(Input.touches.Length <= 0) {
			return;
		}
		
		// fingerId is overwritten for each touch before the helpers read it, so each Ended touch
		// is routed by its own id: 0 to the primary handler, 1 to the secondary, others to
		// neither. Touches that hit no 3D collider are skipped.
		foreach(Touch touch in Input.touches) {

			fingerId = touch.fingerId;
		
			Ray ray = Camera.main.ScreenPointToRay(touch.position);    
			RaycastHit hit = new RaycastHit();      

			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			
				TouchPhase status = touch.phase;            
				
			   switch(status) {
				   case TouchPhase.Ended :
				   
				   //TouchPhase.Endedなら指を離しているのでタップとして処理する
						PrimaryFingerInfo(hit.transform);
						SecoundryFingerInfo(hit.transform);
				   
				   break;
				   
				   }
			}

		}
		
	}
	
	private void PrimaryFingerInfo(Transform _hit) {
		if(fingerId != 0) {
			return;
		}
		
		gameManager.GetPrimaryFingerInfo(_hit);
		
	}
	
	private void SecoundryFingerInfo(Transform _hit) {
		
		if(fingerId != 1) {
			return;
		}
		
		gameManager.GetSecoundryFingerInfo(_hit);
		
	}
	
	public void SwipeOn() {
		スワイプを使うか = isUseSwipe.使用する;
		Debug.Log("now swipe switch ========= on");

	}
	
	public void SwipeOFF() {
		スワイプを使うか = isUseSwipe.使用しない;
		Debug.Log("now swipe switch ========= off");
	}
	
	public void AccelOn() {
		加速度を取得するか = isUseAccelerate.取得する;
		Debug.Log("now accel switch ========= on");
	}
	
	public void AccelOFF() {
		加速度を取得するか = isUseAccelerate.取得しない;
		Debug.Log("now accel switch ========= off");
	}
	
}
