/*
 * Shows the overlay that announces a gained unit card, and records that gain in the local
 * database. A caller first builds a GetCardData with CreateGetCardDataAndSave, which reads the
 * user's current level for the unit, stores the new level and keeps the level parameters from
 * before and after. The caller then passes that object to Show. ShowCard fills the texts, card art
 * and rarity stars from it, and marks life and attack gains as the difference between after and
 * before. Close hides the overlay, then calls the stored onBack factory and runs whatever action
 * it returns, so the caller can chain the next card or screen.
 */
using UnityEngine;
using System;
using System.Linq;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;

public class GetCardUIComponent : MonoBehaviour, IOverlayUIContorller {

	public UnityEngine.UI.Text title;
	public UnityEngine.UI.Text dialogTitle;
	public UnityEngine.UI.Image newImage;
	public UnityEngine.UI.Text unitNameText;
	public UnityEngine.UI.Text lifeValueText;
	public UnityEngine.UI.Text attackValueText;
	public UnityEngine.UI.Image card;
	public UnityEngine.UI.Text level;
	public GameObject stars;
	public UnityEngine.UI.Button twitterShare;
	public UnityEngine.UI.Button facebookShare;

	/// <summary>
	/// The constructor is private, so instances come only from CreateGetCardDataAndSave; each one
	/// therefore matches a database write that has already been made.
	/// </summary>
	public class GetCardData {
		public Daltavik.Database.Schema.MstUnit unit;
		public Daltavik.Database.Schema.MstUnitLevelParameter before;
		public Daltavik.Database.Schema.MstUnitLevelParameter after;
		public string title;
		public bool isNew;
		/// <summary>
		/// Called by Close after the overlay hides; it returns the follow-up action to run, or null
		/// to run nothing.
		/// </summary>
		public Func<Action> onBack;
		/// <summary>
		/// When true, ShowCard reveals the share buttons, each one only if its service is
		/// available.
		/// </summary>
		public bool isVideo;

		private GetCardData(Daltavik.Database.Schema.MstUnit unit, Daltavik.Database.Schema.MstUnitLevelParameter before, Daltavik.Database.Schema.MstUnitLevelParameter after , string title, bool isNew, Func<Action> onBack, bool isVideo) {
			this.unit = unit;
			this.before = before;
			this.after = after;
			this.title = title;
			this.isNew = isNew;
			this.onBack = onBack;
			this.isVideo = isVideo;
		}

		/// <summary>
		/// Writes to TblUserUnit as a side effect: a first copy inserts a row at level 1, a repeat
		/// copy raises the stored level by num, capped at 99.
		/// </summary>
		public static GetCardData CreateGetCardDataAndSave(GameUtils.GetCardData getData, string title, Func<Action> onBack, bool isVideo = false) {
			var connection = DataService.instance.connection;
			// データの存在取得
			var beforeUnit = connection.Table<Daltavik.Database.Schema.TblUserUnit>().Where(v => v.unit_id == getData.unit.unit_id).FirstOrDefault();
			Daltavik.Database.Schema.MstUnitLevelParameter before;
			Daltavik.Database.Schema.MstUnitLevelParameter after;
			bool isNew;

			// For a new card, before and after are the same level-1 row, so ShowCard shows no gain
			// markers.
			if (beforeUnit == null) {
				// なかったら1で固定
				before = connection.Table<Daltavik.Database.Schema.MstUnitLevelParameter>().Where(v => v.unit_id == getData.unit.unit_id &&  v.level == 1).FirstOrDefault();
				after = before;
				isNew = true;

				// データベースに登録
				var unitObj = new Daltavik.Database.Schema.TblUserUnit() { unit_id = getData.unit.unit_id, num = 1,  is_new = isNew };
				connection.Insert(unitObj);
			} else {
				connection.Trace = true;
				var parameters = connection.Table<Daltavik.Database.Schema.MstUnitLevelParameter>();
				// The stored num is the current level.
				before = parameters.Where(v => v.unit_id == getData.unit.unit_id &&  v.level == beforeUnit.num).FirstOrDefault();
				// 99上限
				var max = 99;
				// Example: stored level 97 and num 5 give Min(102, 99) = 99.
				var level = Mathf.Min(before.level + getData.num, max);
				after = parameters.Where(v => v.unit_id == getData.unit.unit_id &&  v.level == level).FirstOrDefault();

				// If there is no parameter row for the computed level, the level stays where it
				// was, and the stored num is rewritten with before.level.
				if (after == null) {
					after = before;
				}
				isNew = false;
				// Writing after.level back as num keeps the stored num equal to the current level,
				// which the next call relies on.
				var unitObj = new Daltavik.Database.Schema.TblUserUnit() { unit_id = getData.unit.unit_id, num = after.level,  is_new = isNew };
				connection.Update(unitObj);
			}

			return new GetCardData(getData.unit, before, after,  title, isNew, onBack, isVideo);
		}
	}
	/// <summary>
	/// Set by Show and read by Close for its onBack factory.
	/// </summary>
	private GetCardData data;

	public void Show(object data) {
		this.data = data as GetCardData;
		ShowCard(this.data);

	}

	public void Hide() {
	}

	private void ShowCard(GetCardData data) {
		// 取得音
		SoundManager.instance.PlaySE(SoundManager.SEData.CardGet);

		title.text = data.title;

		this.dialogTitle.text = data.isNew ? "カード獲得！！" : "カード獲得！レベルアップ！";
		newImage.gameObject.SetActive(data.isNew);
		// The unit's prefab, loaded by name from Resources, supplies both the display name and the
		// card sprite.
		var unitPrefab = Resources.Load<GameObject>("Prefabs/Unit/" + data.unit.prefab);
		this.unitNameText.text = unitPrefab.GetComponent<UnitCardComponent>().unitName;

		// レベルを表示する
		this.level.text = "Lv" + data.after.level;
		this.card.sprite = unitPrefab.GetComponent<UnitCardComponent>().card;
		// Pairs each star child with its index; a star is interactable when its index is below
		// rarity. Example: rarity 3 with five stars enables indices 0 to 2.
		stars.transform.Children().Select((v,i) => new { v, i }).ToList().ForEach(p => {
			// レア度反映
			p.v.GetComponent<Toggle>().interactable = p.i < data.unit.rarity;
		});
		// Example: a life of 100 before and 120 after shows "120(20↑)" inside the colour tag;
		// equal values show the plain number.
		if (data.after.life != data.before.life) {
			lifeValueText.text = string.Format("<color=#7CF781>{0}({1}↑)</color>", data.after.life, data.after.life - data.before.life);
		}
		else {
			lifeValueText.text = "" + data.after.life;
		}
		// 攻撃力の処理
		if (data.after.attack + data.after.magic_attack != data.before.attack + data.before.magic_attack) {
			attackValueText.text = string.Format("<color=#7CF781>{0}({1}↑)</color>", data.after.attack + data.after.magic_attack, (data.after.attack + data.after.magic_attack) - (data.before.attack + data.before.magic_attack));
		} else {
			attackValueText.text = "" + (data.after.attack + data.after.magic_attack);
		}


		twitterShare.gameObject.SetActive(data.isVideo && NPBinding.Sharing.IsTwitterShareServiceAvailable());
		facebookShare.gameObject.SetActive(data.isVideo && NPBinding.Sharing.IsFBShareServiceAvailable());
	}

	public void Close() {
		UIManager.instance.HideOverlay();

		// onBack runs only after the overlay is hidden; a null result ends the chain.
		var next = data.onBack();
		if (next != null) {
			next();
		}
	}

	/// <summary>
	/// Posts fixed text with a screenshot; the null callback means the share result is not handled.
	/// </summary>
	public void OnClickTwitterShare() {
		// シェア可能か確認
		if (NPBinding.Sharing.IsTwitterShareServiceAvailable()) {
			string post = "レアユニットをゲット！#傭兵王";
			var shareComposer = new TwitterShareComposer();
			shareComposer.AttachScreenShot();
			shareComposer.Text = post;
			NPBinding.Sharing.ShowView(shareComposer, null);
		}
	}

	/// <summary>
	/// Same flow as the Twitter share, using the Facebook composer.
	/// </summary>
	public void OnClickFacebookShare() {
		// シェア可能か確認
		if (NPBinding.Sharing.IsFBShareServiceAvailable()) {
			string post = "レアユニットをゲット！#傭兵王";
			var shareComposer = new FBShareComposer();
			shareComposer.AttachScreenShot();
			shareComposer.Text = post;
			NPBinding.Sharing.ShowView(shareComposer, null);
		}
	}
}
