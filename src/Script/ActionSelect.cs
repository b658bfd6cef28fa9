/*
 * Runs a character-choice window: opening it enables the buttons of unlocked characters and grays
 * out the rest, and choosing or clearing a character sets ChosingCharacter and IsNowChosing. The
 * hero is always unlocked; the warrior and wizard unlock through a PlayerPrefs string saved by
 * SetMemoryRelease, so the unlock outlasts the session. Each step then calls its matching
 * delegate, if one is set.
 */
using UnityEngine;

/// <summary> 行動するキャラクターを選ぶ（仲間になったキャラだけ選べる） </summary>
public class ActionSelect : Singleton<ActionSelect> {

	public enum CharacterName {
		勇者,
		戦士,
		魔法使い,
	}

	/// <summary> キャラ選択の窓 </summary>
	[SerializeField]
	private GameObject selectWindow;

	/// <summary> キャラのボタン（CharacterNameの順） </summary>
	[SerializeField]
	private UI2DSprite[] characterBtn;

	public System.Action afterOpenSelectDelegate;
	public System.Action afterCloseSelectDelegate;
	public System.Action afterSelectCharacterDelegate;
	public System.Action afterSelectOffDelegate;

	/// <summary> 選んでいるキャラ </summary>
	public CharacterName ChosingCharacter { get; private set; }

	/// <summary> キャラを選んでいる最中か </summary>
	public bool IsNowChosing { get; private set; }

	public bool IsSelectHero() {
		return IsNowChosing && ChosingCharacter == CharacterName.勇者;
	}

	public bool IsSelectWarrior() {
		return IsNowChosing && ChosingCharacter == CharacterName.戦士;
	}

	public bool IsSelectWizard() {
		return IsNowChosing && ChosingCharacter == CharacterName.魔法使い;
	}

	/// <summary> キャラを仲間にする（次のプレイからも選べる） </summary>
	public void SetMemoryRelease(CharacterName _name) {
		PlayerPrefs.SetString("ReleaseCharacter" + _name, "true");
	}

	private bool IsRelease(CharacterName _name) {
		// The key joins the prefix and the enum name, as ReleaseCharacter戦士; only the exact string
		// "true" counts, and a missing key gives the empty default.
		return _name == CharacterName.勇者 || PlayerPrefs.GetString("ReleaseCharacter" + _name, string.Empty) == "true";
	}

	void Start() {
		selectWindow.SetActive(false);
	}

	/// <summary> キャラ選択を開く </summary>
	public void OnOpenSelect() {
		selectWindow.SetActive(true);
		for(int i = 0; i < characterBtn.Length; i++) {
			// The index is cast to CharacterName, so characterBtn must follow the enum's order:
			// hero, warrior, wizard.
			if(IsRelease((CharacterName)i)) characterBtn[i].Vaild();
			else characterBtn[i].Invaild();
		}
		if(afterOpenSelectDelegate != null) afterOpenSelectDelegate();
	}

	public void OnSelectHero() {
		Select(CharacterName.勇者);
	}

	public void OnSelectWarrior() {
		Select(CharacterName.戦士);
	}

	public void OnSelectWizard() {
		Select(CharacterName.魔法使い);
	}

	private void Select(CharacterName _name) {
		ChosingCharacter = _name;
		IsNowChosing = true;
		if(afterSelectCharacterDelegate != null) afterSelectCharacterDelegate();
	}

	/// <summary> 選んだキャラを戻す </summary>
	public void OnSelectOff() {
		// ChosingCharacter keeps its last value; the IsSelect checks still read false because they
		// also test IsNowChosing.
		IsNowChosing = false;
		if(afterSelectOffDelegate != null) afterSelectOffDelegate();
	}

	/// <summary> キャラ選択を閉じる </summary>
	public void OnCloseSelect() {
		selectWindow.SetActive(false);
		if(afterCloseSelectDelegate != null) afterCloseSelectDelegate();
	}
}
