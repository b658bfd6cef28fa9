/*
 * Runs stage 9's puzzle and its talk events. Each tap on a gauge button steps that gauge's
 * segments up or down. When the visible counts of all four gauges equal answer, the bar box
 * unlocks. Talks with villager B and Elina move along through the isEndVillageBEvent and
 * isEndWantSakeEvent flags. Each event handler advances with serifCount and, when it ends, hooks
 * follow-up actions onto Character.afterHideSerifDelegate or BtnManager.afterItemUpCloseAction.
 * Taking the leaf clears the stage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Stage9 : GameManager
{
	[SerializeField] private GameObject onBoxGauge;
	[SerializeField] private SpriteRenderer bgRedWind, itemLeaf, bgEliena;
	[SerializeField] private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField] private List<SpriteRenderer> gaugeBtns = new List<SpriteRenderer>();
	[SerializeField] private List<SpriteRenderer> gauge0 = new List<SpriteRenderer>();
	[SerializeField] private List<SpriteRenderer> gauge1 = new List<SpriteRenderer>();
	[SerializeField] private List<SpriteRenderer> gauge2 = new List<SpriteRenderer>();
	[SerializeField] private List<SpriteRenderer> gauge3 = new List<SpriteRenderer>();
	[SerializeField] private List<tk2dSprite> barBox = new List<tk2dSprite>();
	/// <summary>
	/// Index of the segment each gauge touched last. StagePerStart sets it to -1, so the first tap
	/// shows segment 0.
	/// </summary>
	private int[] tapcount = new int[4];
	private bool isGetRedWine;
	[SerializeField] private int[] answer;
	/// <summary>
	/// True while a gauge is counting back down.
	/// </summary>
	private bool[] returnFlag = new bool[4];
	/// <summary>
	/// answer must hold four values in gauge order for SequenceEqual to match.
	/// </summary>
	private int[] visibleGaugeCount = new int[4];
	private bool isEndVillageBEvent, isEndWantSakeEvent;

	protected override void StagePerStart()
	{
		loadingNo = 0;
		converSation = StageConversation;
		conversationCounter = StartSerif;
		StartCoroutine("LateSetSerif");
		// All four gauges start empty at -1 before any tap.
		for (int i = 0; i < tapcount.Length; i++) tapcount[i] = -1;
	}

	private IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds(0.2f);
		if (converSation != null) converSation();
	}

	private void TestMove()
	{
		StageClear();
	}

	protected override void TouchAction(Transform _hit)
	{
		// Names containing "GaugeBase" carry the gauge number, so "GaugeBase2" operates gauge 2.
		if (_hit.name.Contains("GaugeBase")) OperateGaigeBtn(_hit);
		else if (_hit.name == "BarBox") OpenBarBox();
		else if (_hit.name == "st9itemWinessitem") ZoomRedWine();
		else if (_hit.name == "ItemWine") GetRedWine();
		else if (_hit.name == "st9itemLeafssitem") ZoomLeaf();
		else if (_hit.name == "ItemLeaf") GetLeaf();
	}

	private void ZoomRedWine()
	{
		BtnManager.GimmicItemAction("st9itemWine");
	}

	private void ZoomLeaf()
	{
		BtnManager.GimmicItemAction("st9itemLeaf");
	}

	private void GetLeaf()
	{
		ItemManager.ItemGet(1);
		StageClear();
	}

	private void GetRedWine()
	{
		if (isGetRedWine) return;
		bgRedWind.SetActive(false);
		ItemManager.ItemGet(0);
		isGetRedWine = true;
	}

	private void OperateGaigeBtn(Transform _hit)
	{
		// The name must end in a number 0–3 after the prefix is removed, or int.Parse throws.
		int _no = int.Parse(_hit.name.Replace("GaugeBase", string.Empty));
		AudioController.Play("入力ボタン_テンキー");
		GaugeCounter(_no);
		GaugeShowController(_no);
		SetVisibleGaugeCount(_no);
		AnswerChecker();
	}

	/// <summary>
	/// Gauge lists need at least four segments, because tapcount reaches 3.
	/// </summary>
	private void GaugeShowController(int _no)
	{
		if (_no == 0) {
			if (!returnFlag[_no])
				gauge0[tapcount[_no]].Show();
			else if (returnFlag[_no])
				gauge0[tapcount[_no]].Hide();
		} else if (_no == 1) {
			if (!returnFlag[_no])
				gauge1[tapcount[_no]].Show();
			else if (returnFlag[_no])
				gauge1[tapcount[_no]].Hide();
		} else if (_no == 2) {
			if (!returnFlag[_no])
				gauge2[tapcount[_no]].Show();
			else if (returnFlag[_no])
				gauge2[tapcount[_no]].Hide();
		} else if (_no == 3) {
			if (!returnFlag[_no])
				gauge3[tapcount[_no]].Show();
			else if (returnFlag[_no])
				gauge3[tapcount[_no]].Hide();
		}
	}

	/// <summary>
	/// Ping-pongs each gauge. A tap that arrives at 3 or 0 only flips direction without moving, so
	/// the same segment is hidden or shown again. Over successive taps from the start, the visible
	/// count runs 1, 2, 3, 4, 3, 2, 1, 0, 1, 2.
	/// </summary>
	private void GaugeCounter(int _no)
	{
		if (tapcount[_no] == 3 && !returnFlag[_no]) {
			returnFlag[_no] = true;
			return;
		} else if (tapcount[_no] == 0 && returnFlag[_no]) {
			returnFlag[_no] = false;
			return;
		}
		if (!returnFlag[_no]) tapcount[_no]++;
		else if (returnFlag[_no]) tapcount[_no]--;
	}

	/// <summary>
	/// Counts the segments actually shown, giving a value from 0 to the list size.
	/// </summary>
	private int HowVisibleGaugeCount(List<SpriteRenderer> _sprite)
	{
		int i = 0;
		for (int j = 0; j < _sprite.Count; j++) {
			if (_sprite[j].IsShow())i++;
		}
		return i;
	}

	private void SetVisibleGaugeCount(int _no)
	{
		if (_no == 0) visibleGaugeCount[_no] = HowVisibleGaugeCount(gauge0);
		else if (_no == 1) visibleGaugeCount[_no] = HowVisibleGaugeCount(gauge1);
		else if (_no == 2) visibleGaugeCount[_no] = HowVisibleGaugeCount(gauge2);
		else if (_no == 3) visibleGaugeCount[_no] = HowVisibleGaugeCount(gauge3);
	}

	private void AnswerChecker()
	{
		for (int i = 0; i < visibleGaugeCount.Length; i++) {
			Debug.Log("visibleGaugeCount" + i + "count is ======>>>>>>> " + visibleGaugeCount[i]);
		}
		// Every tap checks all four gauges in order, so a match can come from any gauge's tap.
		if (answer.SequenceEqual(visibleGaugeCount)) MatchGauge();
	}

	private void MatchGauge()
	{
		MatchTenkey();
		LoadSetStageCharaSerif(3);
		onBoxGauge.InVailCollider();
		barBox[1].VailCollider();
		Invoke("InvailGauge", 0.12f);
	}

	private void InvailGauge()
	{
		for (int i = 0; i < gaugeBtns.Count; i++) {
			gaugeBtns[i].InVailCollider();
		}
	}

	private void OpenBarBox()
	{
		itemLeaf.SetActive(true);
		onBoxGauge.SetActive(false);
		barBox[0].SetSprite("bg_宝箱_1");
		barBox[1].SetSprite("up_宝箱_2");
	}

	private void VisibleBox()
	{
		barBox[0].SetActive(true);
		bgEliena.SetActive(false);
		// Removes itself, so the box appears only once.
		Character.afterHideSerifDelegate -= VisibleBox;
	}

	private void ChangeEventMark(int _hideNo, int _showNo)
	{
		eventMarkPar[_hideNo].Hide();
		eventMarkPar[_showNo].Show();
	}

	private void HideEventMark(int _no)
	{
		eventMarkPar[_no].Hide();
	}

	/// <summary>
	/// Removes itself from both delegates, so whichever fires first swaps the marks once.
	/// </summary>
	private void ChangeMark0To1()
	{
		ChangeEventMark(0, 1);
		Character.afterHideSerifDelegate -= ChangeMark0To1;
		BtnManager.afterItemUpCloseAction -= ChangeMark0To1;
	}

	protected override void VillagerBSerif()
	{
		// The event plays only on the first talk. Later talks use the base lines.
		if (isEndVillageBEvent) base.VillagerBSerif();
		else if (!isEndVillageBEvent) {
			SetLoadDataPlace(1, GameTextData.CharaName.村人B);
			SetConversaion(EventConversation, VillageBEvent);
		}
	}

	protected override void ElinaSerif()
	{
		if (ItemManager.UseItemCheck("st9itemWine") && isEndWantSakeEvent) {
			ItemManager.UseItemViewDisable("st9itemWine");
			SetLoadDataPlace(1, GameTextData.CharaName.町娘のエリーナ);
			SetConversaion(EventConversation, PassSakeEvent);
		} else if (isEndWantSakeEvent) {
			var _serifData = LoadCharacterSerif(GameTextData.CharaName.町娘のエリーナ, 3);
			SendCharacterInfo(GameTextData.CharaName.町娘のエリーナ, GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif(_serifData);
		} else if (!isEndWantSakeEvent && isEndVillageBEvent) {
			SetLoadDataPlace(0, GameTextData.CharaName.町娘のエリーナ);
			SetConversaion(EventConversation, WantStrongSakeEvent);
		} else if (!isEndVillageBEvent) base.ElinaSerif();
	}

	private void StartSerif()
	{
		Character.EnableUpSerif(string.Empty);
		ResetConversation();
	}

	private void LastSerif()
	{
		// At step 0 it gives item 3 and zooms the st8itemLeaf item. At the last line it clears the
		// stage and replaces, with =, any handlers on both delegates.
		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
			ItemManager.ItemGet(3);
			BtnManager.GimmicItemAction("st8itemLeaf");
		} else if (serifCount == GetSerifLength(loadingNo)) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ItemManager.EnableItemBoxProtect();
			ResetConversation();
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;
			return;
		}
		serifCount++;
	}
	private void VillageBEvent()
	{
		// Step 0 hands control to the advance button. At the final line, the handler restores
		// gimmick mode, sets the flag and hooks the mark change, then returns without counting.
		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		} else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			isEndVillageBEvent = true;
			Character.afterHideSerifDelegate += ChangeMark0To1;
			BtnManager.afterItemUpCloseAction += ChangeMark0To1;
			return;
		}
		serifCount++;
	}

	private void WantStrongSakeEvent()
	{
		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		} else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			isEndWantSakeEvent = true;
			// Hooks only the hide-serif delegate, which resubscribes ChangeMark0To1 if it already
			// ran.
			Character.afterHideSerifDelegate += ChangeMark0To1;
			return;
		}
		serifCount++;
	}

	private void PassSakeEvent()
	{
		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		} else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			isEndWantSakeEvent = true;
			// When this talk closes, VisibleBox reveals the box and hides Elina's background.
			Character.afterHideSerifDelegate += VisibleBox;
			return;
		}
		serifCount++;
	}

	/// <summary>
	/// Empty, so the base behaviour never runs in this stage.
	/// </summary>
	protected override void GoToCathle()
	{
	}

    protected override void St9BarBoxSerif()
    {
		if (isTenkeyMatch) LoadSetStageCharaSerif(3);
		else base.St9BarBoxSerif();
    }
}
