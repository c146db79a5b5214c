/*
 * Test buttons that send the number typed into the input field to a Lobi ranking when the user is
 * signed in, and that open the ranking screen.
 */
using UnityEngine;
using Kayac.Lobi.SDK; //暗号化したスコアのやり取りをするのに必要

namespace Daltavik.Tests
{
	public class TestLobiRanking : MonoBehaviour
	{
		public UnityEngine.UI.InputField input;

		/// <summary>
		/// int.Parse throws on text that isn't a number, and the bridge reports its result to
		/// OnFinishApi on this GameObject by name.
		/// </summary>
		public void OnClickSendScore(string rankingId){
			//LobiでのログインチェックはLobiアプリ導入ユーザ限定
			if(LobiCoreBridge.IsSignedIn ()){
				//ゲームの処理
				int intScore = int.Parse(input.text); //最後に取った得点

				//取得した得点を暗号化してlobiに送信する場合
				LobiRankingAPIBridge.SendRanking(gameObject.name,"OnFinishApi" , rankingId, intScore);
			}
			else{
				//未ログイン時の処理
			}
		}
		public void OnClickPresentRanking(){
			//ランキング画面表示
			LobiRankingBridge.PresentRanking ();
		}
		void OnFinishApi(string message){
		}
	}
}
