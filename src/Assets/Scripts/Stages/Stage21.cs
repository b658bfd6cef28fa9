/*
 * Runs one puzzle stage on top of GameManager. TouchAction routes each tapped object by name to a
 * handler, and the handlers set progress flags that later decide which dialogue the overrides play
 * and which gimmicks still respond. In the main puzzle, taps on the two bet buttons raise a red
 * and a blue gauge. Once the curse is cured, the gauges drain by one segment every disableTime
 * while the curse box view is open. When both gauges show seven segments, the buttons are switched
 * off and the key is granted, and the key then unlocks the protected box through the keyhole.
 * Conversations advance step by step through serifCount callbacks passed to SetConversaion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage21 : GameManager {

		[SerializeField]
		private SpriteRenderer InToBoxItem;

		[SerializeField]
		private tk2dSprite protectedBox;

		//----------暗闇の時間
		[SerializeField]
		private float disableTime;
		/// <summary>
		/// Counts down from disableTime; it is reset in StagePerStart and after each drain.
		/// </summary>
		private float timer;

		[SerializeField]
		private int showGaugeCount;

		[SerializeField]
		private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();

		[SerializeField]
		private List<SpriteRenderer> curseBox = new List<SpriteRenderer>();
		[SerializeField]
		private List<SpriteRenderer> onShelfBox = new List<SpriteRenderer>();
		[SerializeField]
		private List<SpriteRenderer> beetBtn = new List<SpriteRenderer>();
		[SerializeField]
		private List<SpriteRenderer> redGauge = new List<SpriteRenderer>();
		[SerializeField]
		private List<SpriteRenderer> blueGauge = new List<SpriteRenderer>();


		/// <summary>
		/// Tap counters per button: index 0 feeds the red gauge and index 1 the blue gauge.
		/// </summary>
		private int[] tapcount = new int[2];
		/// <summary>
		/// Set once both gauges match, which stops DownTimer from draining them again.
		/// </summary>
		private bool isMatchGauge;

		private bool isGetKey;
		private bool isReleaseProtect;
		private bool isCureCurse;


		/// <summary>
		/// Becomes true when GetMagicBoxEvent ends, so AlonSerif opens the box view instead of
		/// replaying the event.
		/// </summary>
		private bool isEndGetMagicBoxEvent;


		//--------------
		//StagePerStart
		//--------------
		protected override void  StagePerStart (){
				
				// Conversation slot 0 is loaded and started 0.2 seconds later by LateSetSerif,
				// with StartSerif as the per-step callback.
				loadingNo = 0;
			StartCoroutine ("LateSetSerif");
				timer = disableTime;
				
		}

		private IEnumerator LateSetSerif(){
				yield return new WaitForSeconds (0.2f);
				SetConversaion (StageConversation, StartSerif);
		}


		//---------------------------
		//ClassPerUpdate
		//---------------------------
		public override void ClassPerUpdate(){
				DownTimer ();
		}

		//--------------------
		//暗闇を戻す
		//--------------------
		void DownTimer(){
				// Draining happens only before a match, only while the curse box view is up with
				// the menu closed, and only after CureBoxCurse has run.
				if (isMatchGauge)
						return;

				if (BtnManager.GimmicUpName != "UpCurseBox"
						|| BtnManager.isEnableMenu)
						return;

				if (!isCureCurse)
						return;
			
				// The timer snaps to 0 once it is at or below 0.05 so the exact comparison below
				// can fire. With disableTime 2, one segment leaves each gauge about every 1.95
				// seconds.
				timer -= Time.deltaTime;
				if(timer <= 0.05f)
						timer = 0;
				
				if (timer == 0) {
						DisCountGauge ();
						timer = disableTime;
				}
		}


		/// <summary>
		/// Because Show and Hide always act at index count or count - 1, the visible segments form
		/// a prefix, so this count is also the index of the next segment to show.
		/// </summary>
		int VisibleGaugeCounter (List<SpriteRenderer> _sprits){

				int count = 0;
						
				for (int i=0; i<_sprits.Count; i++) {
						if(_sprits[i].IsShow())
								count++;
				}	
				return count;
		}

		void DisCountGauge(){
				
				// With 3 red segments visible, index 2 is hidden. An empty gauge gives -1 and is
				// left alone.
				int redGaugeCount = VisibleGaugeCounter (redGauge) - 1;
				int blueGaugeCount = VisibleGaugeCounter (blueGauge) -1;

				if(0 <= redGaugeCount)
						redGauge [redGaugeCount].Hide ();

				if(0 <= blueGaugeCount)
						blueGauge [blueGaugeCount].Hide ();
				
				JudgeGaugeCount ();
		}



		
		//--------------------
		//ベットボタン
		//--------------------
		void BeetBtn(Transform _hit){
				
				// The button index comes from the name suffix, so "BeetBtn1" gives 1. A suffix
				// that is not an integer makes int.Parse throw, and an index other than 0 or 1
				// falls outside tapcount.
				int index = int.Parse(_hit.name.Replace("BeetBtn", string.Empty));
				
				// The counter runs 0..showGaugeCount and then wraps. With showGaugeCount 3, taps
				// give 1, 2, 3 (a segment is added), then 0, so after the first segment every
				// fourth tap adds one.
				tapcount[index] = tapcount[index] == showGaugeCount? 0 :  tapcount[index] + 1;
				
				if(index == 0){
						JudgeRedCount();
				}else if(index == 1){
						JudgeBlueCount();
				}
				
		}
		
		void JudgeRedCount(){
				if(tapcount[0] == showGaugeCount){
						ShowGauge (redGauge);
				}
		}
		void JudgeBlueCount(){
				if(tapcount[1] == showGaugeCount){
						ShowGauge (blueGauge);
				}
		}

		void ShowGauge(List<SpriteRenderer> _sprits){
				Debug.Log(" try show Gauge name is =======  " + _sprits);
		
				// A gauge that is already full ignores further additions.
				int index = VisibleGaugeCounter (_sprits);
				if (index >= _sprits.Count)
						return;
				_sprits [index].Show ();

				JudgeGaugeCount ();
		}


		void JudgeGaugeCount(){
				
				int redCount = VisibleGaugeCounter (redGauge);
				int blueCount = VisibleGaugeCounter (blueGauge);

				// A match needs exactly seven visible segments in each gauge, whatever the list
				// sizes are.
				bool _isShowRedCount = redCount == 7;
				bool _isShowBlueCount = blueCount == 7;

				bool isMatch = redCount == blueCount && _isShowRedCount && _isShowBlueCount;

				if (isMatch) {
						MatchGaugeCount ();
				}
		}
		


		/// <summary>
		/// The flag is set at once. The buttons lose their colliders after 0.1 seconds and the key
		/// arrives after 0.3 seconds.
		/// </summary>
		void MatchGaugeCount(){
				AudioController.Play ("正解音");
				Invoke ("BeetBtnInvail", 0.1f);
				Invoke ("GetMagicKey", 0.3f);
				isMatchGauge = true;

		}

		void BeetBtnInvail(){
				for (int i=0; i<beetBtn.Count; i++) {
						beetBtn [i].InVailCollider ();
				}
		}

		void GetMagicKey(){
				// Guards against granting the key twice.
				if (isGetKey)
						return;

				ItemManager.ItemGet (0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
				BtnManager.GimmicItemAction ( "st21itemKey", GameTextData.SoundSwitch.ON);
				shin [0].Hide ();
				isGetKey = true;
		}


		//--------------------
		//各入力イベント
		//--------------------
		protected override void TouchAction(Transform _hit){
				// The first matching name wins. "CurseBox" and "CurseBox0" are separate exact
				// matches, while any name containing "BeetBtn" goes to BeetBtn.
				if(_hit.name == "st21questitemssitem")
						ZoomQuestItem();
				else if(_hit.name == "ItemQuestItem")
						StageClear();
				else if(_hit.name == "CurseBox" || _hit.name == "GaugeBox")
						ZoomOnShelfBox();
				else if(_hit.name == "CurseBox0")
						CureBoxCurse();
				else if(_hit.name.Contains("BeetBtn"))
						BeetBtn(_hit);
				else if(_hit.name == "KeyHole")
						ReleaseProtect(_hit);
				else if(_hit.name == "St21ProtectedBox")
						OpenProtectedBox();
		}

		void ZoomOnShelfBox(){
				BtnManager.GimmicAction("UpCurseBox", GameTextData.SoundSwitch.ON);
		}

		//--------------------
		//保護解除
		//--------------------
		void ReleaseProtect(Transform _hit){
				// This needs the key item from GetMagicKey. It enables the protected box's
				// collider and disables the keyhole's collider, so the box can only be opened
				// after this.
				if(ItemManager.UseItemCheck("st21itemKey", false)){
						ItemManager.UseItemViewDisable("st21itemKey");
						protectedBox.VailCollider();
						_hit.InVailCollider();
						LoadSetCommonCharaSerif(20);
						isReleaseProtect = true;
				}
		}
		//--------------------
		//鍵の開く宝箱
		//--------------------
		void OpenProtectedBox(){
				// Shows the opened sprite and reveals the item inside.
				protectedBox.SetSprite ("up_宝箱_2");
				InToBoxItem.SetActive (true);
		}


		//--------------------
		//呪い解除
		//--------------------
		void CureBoxCurse(){
				
				// Works only with the wizard selected. It swaps the cursed sprites for the cured
				// ones on both the curse box and the shelf box, and setting isCureCurse lets
				// DownTimer start draining.
				if(ActionSelect.IsSelectWizard()){
						AudioController.Play("魔女_使用");
						curseBox[0].SetActive(false);
						curseBox[1].SetActive(true);
						
						onShelfBox[0].SetActive (false);
						onShelfBox[1].SetActive(true);
						LoadSetStageCharaSerif(3);
						isCureCurse = true;
				}
		}


		//--------------------
		//ボス撃破後(↑との違いを探せ)
		//--------------------
		void ZoomQuestItem(){
				BtnManager.GimmicItemAction ( "st21questitem", GameTextData.SoundSwitch.ON);
		}
		
		/// <summary>
		/// Grants item 1, closes the zoom silently, and queues StageClear to run when the item view
		/// closes.
		/// </summary>
		void GetQuestItem(){
				ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
				BtnManager.GimmicItemAction ( "st21questitem", GameTextData.SoundSwitch.OFF);
				ItemManager.EnableItemBoxProtect();
				BtnManager.afterItemUpCloseAction = StageClear;
		}
		
		//--------------------
		//イベントマーク制御
		//--------------------
		void ChangeEventMark(int _hideNo, int _showNo){
				eventMarkPar [_hideNo].Hide ();
				eventMarkPar [_showNo].Show ();
		}
		
		void HideEventMark(int _no){
				eventMarkPar [_no].Hide ();
		}
		
		/// <summary>
		/// Each of these handlers removes itself from the delegate it is attached to, so it runs
		/// only once.
		/// </summary>
		void ChangeMarkFrom0To1(){
				ChangeEventMark (0, 1);
				Character.afterHideSerifDelegate -= ChangeMarkFrom0To1;
		}
		
		void ShowMark0(){
				eventMarkPar [0].Show ();
				Character.afterHideSerifDelegate -= ShowMark0;
		}
		void HideMark0(){
				HideEventMark (0);
				Character.afterHideSerifDelegate -= HideMark0;
				// HideMark0 is registered on two delegates, so whichever fires first removes it
				// from both.
				BtnManager.afterUpCloseDelegate -= HideMark0;
		}
		
		//--------------------
		//console 上の会話
		//--------------------
		protected override void AlonSerif(){

				if(isEndGetMagicBoxEvent){
						BtnManager.GimmicAction ( "UpSt21ProtectedBox", GameTextData.SoundSwitch.ON);
				}else if(!isEndGetMagicBoxEvent){
						SetLoadDataPlace(0, GameTextData.CharaName.道具屋);
						SetConversaion (EventConversation, GetMagicBoxEvent);
				}
				
		}

		/// <summary>
		/// Step 0 locks gimmicks and shows the advance button. When serifCount reaches the
		/// conversation length, the conversation resets and returns before incrementing.
		/// </summary>
		void StartSerif(){
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);
						
						Character.EnabledAdbanceBtn ();
				}else if(serifCount == GetSerifLength(loadingNo)){
						setModeForGimmic = OnUpSerif.On;
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						return;
				}
				serifCount = serifCount + 1  ;
		}

		void GetMagicBoxEvent(){
				
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);
						
						Character.EnabledAdbanceBtn ();		
				}else if (serifCount == 3) {
						BtnManager.GimmicAction ( "UpSt21ProtectedBox", GameTextData.SoundSwitch.ON);
				}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)){
					
						setModeForGimmic = OnUpSerif.On;
						isEndGetMagicBoxEvent = true;
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						// Mark 0 hides after either the dialogue or the opened view closes.
						Character.afterHideSerifDelegate += HideMark0;
						BtnManager.afterUpCloseDelegate += HideMark0;
						return;
				}
				serifCount = serifCount + 1  ;
		}
		
		//--------------------
		//呪い箱用定型セリフ
		//--------------------
		protected override void St21CuseBoxSerif(){
				
				if(isCureCurse){
						LoadSetStageCharaSerif(3);
				}else{
						base.St21CuseBoxSerif();
				}
		}

		protected override void St21PeotectBoxSerif(){
				if (isReleaseProtect) {
						LoadSetCommonCharaSerif (20);
				} else {
						base.St21PeotectBoxSerif ();
				}
		}



}
