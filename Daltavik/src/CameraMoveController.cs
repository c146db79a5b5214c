/*
 * Keeps the main orthographic camera inside a horizontal band set by two limit objects while touch
 * input pans and pinch-zooms it. Touch streams started in Update move or resize the camera. A
 * clamp in each LateUpdate then centres the camera on the span if it fits, or else pins whichever
 * limit has moved inside the edge margin.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Events;

public class CameraMoveController : MonoBehaviour {

	[Serializable]
	private sealed class ScaleEvent : UnityEvent<Scaling>
	{
	}
	private ScaleEvent _scaleEvent;
	private CompositeDisposable subscribers;
	private Vector3 startPos;
	//カメラが映せる左右限界点
	public GameObject leftLimit;
	public GameObject rightLimit;

	//カメラの左右限界点画面外に行けるセーフティーゾーン。端がデッキ部分にかぶさらないようにする。
	public float cameraMoveLimitOffsset = 0.2f;
	private Vector2 left;
	private Vector2 right;

	public float cameraSizeMin = 4f;
	public float cameraSizeMax = 9f;

	/// <summary>
	/// Frames where the single touch is inside this rect do not pan.
	/// </summary>
	public RectTransform cardFrame;
	void Start () {
		// Viewport points on the margin lines; an offset of 0.2 gives x 0.2 and 0.8.
		left = new Vector2 (cameraMoveLimitOffsset,0.5f);
		right = new Vector2 (1-cameraMoveLimitOffsset, 0.5f);

		Observable.EveryLateUpdate()
			.Select(_ => Camera.main)
			.Subscribe(a=> {
				//カメラのビューポートの座標を取得
				var leftLimitViewport = a.WorldToViewportPoint(leftLimit.transform.position);
				var rightLimitViewport = a.WorldToViewportPoint(rightLimit.transform.position);

				// Both limits lie inside the margins, so the whole span fits: centre on it.
				if(leftLimitViewport.x > cameraMoveLimitOffsset && rightLimitViewport.x < 1f - cameraMoveLimitOffsset){
					var mid = (rightLimit.transform.position + leftLimit.transform.position) / 2f;
					a.transform.SetPositionX (mid.x);
				}else if(leftLimitViewport.x > cameraMoveLimitOffsset){
					var cameraLeft = a.ViewportToWorldPoint (left).x; //カメラ左側
					// Pins the left limit to the left margin; a margin point at world x -5 and a
					// limit at -3 move the camera +2.
					a.transform.Translate (leftLimit.transform.position.x - cameraLeft,0,0);
				} else if (rightLimitViewport.x < 1f - cameraMoveLimitOffsset){
					var cameraRight = a.ViewportToWorldPoint (right).x; //カメラ右側
					a.transform.Translate (rightLimit.transform.position.x - cameraRight,0,0);
				}
			}).AddTo(gameObject);
	}

	void Update () {
		// On touch devices the first touch also reports as mouse button 0, so each new touch
		// sequence starts both streams.
		if(Input.touchSupported && Input.GetMouseButtonDown(0))
		{
			// Both streams end through TakeUntil in the first frame with no fingers down.
			var finishedAsync = Observable.EveryUpdate()
				.Where(_ => Input.touchCount == 0);
			var cameraMain = Camera.main;

			// 移動
			var screenMoveStream = Observable.EveryUpdate()
				.Where(_ => Input.touchCount == 1)
				.Where(_ => !RectTransformUtility.RectangleContainsScreenPoint(cardFrame, Input.GetTouch(0).position))
				.Select(_ => Input.GetTouch(0).position)
				.TakeUntil(finishedAsync)
				.Buffer(2, 1)
				.Where(x => x.Count == 2)
				.Select(x => cameraMain.ScreenToWorldPoint(x.Last()) - cameraMain.ScreenToWorldPoint(x.First()))
				.Subscribe(x => {
					// x is the world delta between consecutive frames; scaling by (-2,0,0) turns a
					// 0.5 unit drag right into a 1 unit move left and drops vertical motion.
					x.Scale(new Vector3(-2f,0f,0f));
					cameraMain.transform.Translate(x);
				});

			// サイズ
			var sizeStream = Observable.EveryUpdate()
				.Where(_ => Input.touchCount == 2)
				.Select(_ =>  Input.touches)
				.TakeUntil(finishedAsync)
				.Buffer(2, 1)
				// 2点以上とる
				.Where(a => a.Count == 2)
				.Skip(3)
				// 前回と今回の距離を比べる
				// ワールド座標にする
				.Select(a => GetMaxLength(a[0]) - GetMaxLength(a[1]))
				// マイナスの時は小さくするなど
				.Subscribe(a => {
					// a is the previous spread minus the current one, so spreading fingers from 3
					// to 3.5 shrinks orthographicSize by 0.5 to zoom in; the first three
					// comparisons are skipped, and the result is clamped.
					cameraMain.orthographicSize += a;
					if(cameraMain.orthographicSize < cameraSizeMin){
						cameraMain.orthographicSize = cameraSizeMin;
					}else if(cameraMain.orthographicSize > cameraSizeMax){
						cameraMain.orthographicSize = cameraSizeMax;
					}
				});
		}
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	/// <summary>
	/// Largest world distance between any two touches: 0 for one touch, the finger separation for
	/// two.
	/// </summary>
	private float GetMaxLength(Touch[] touches)
	{
		float length = 0;
		var cameraMain = Camera.main;
		for (int i = 0; i < touches.Length; i++) {
			for (int j = 0; j < touches.Length; j++) {
				length = Mathf.Max(length, Vector2.Distance(cameraMain.ScreenToWorldPoint(touches[i].position), 
				                                            cameraMain.ScreenToWorldPoint(touches[j].position)));
			}
		}
		return length;
	}

	private Vector2 GetCenter(Touch[] touches)
	{
		return touches.Select(touch => touch.position)
			.Aggregate(Vector2.zero, (previous, current) => previous + current) / touches.Length;
	}
}

public sealed class Scaling
{
	public Scaling(Vector2 center, float scale)
	{
		Center = center;
		Scale = scale;
	}
	public Vector2 Center { get; private set; }
	public float Scale { get; private set; }
}
